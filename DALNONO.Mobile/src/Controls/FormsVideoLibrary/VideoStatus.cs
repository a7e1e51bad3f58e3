/*
 * Lists the three playback states of a video: not ready, playing or paused.
 */
using Xamarin.Forms;
using ZXing;
using ZXing.Common;

namespace DALNONO.Mobile.Controls.FormsVideoLibrary
{
    public enum VideoStatus
    {
        NotReady,
        Playing,
        Paused
    }
}
