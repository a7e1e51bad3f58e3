using System;
using DALNONO.Mobile.Interfaces;

namespace DALNONO.Mobile.Droid.Services
{
    /// <summary>
    /// Android's camera and gallery already give files the feed can show (MP4 video, JPEG and PNG
    /// pictures), so the file is handed on as it is.
    /// </summary>
    public class MediaConverter : IMediaConverter
    {
        public void Convert(string url, bool isVideo, Action<string, bool> onCompleted) => onCompleted(url, isVideo);
    }
}
