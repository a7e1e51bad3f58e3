using Xamarin.Forms;

namespace DALNONO.Mobile.Controls.FormsVideoLibrary
{
    /// <summary>
    /// Where a VideoPlayer reads its video from.
    /// </summary>
    public abstract class VideoSource : Element
    {
        public static VideoSource FromUri(string uri)
        {
            return new UriVideoSource { Uri = uri };
        }
    }
}
