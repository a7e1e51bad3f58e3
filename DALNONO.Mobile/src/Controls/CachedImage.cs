/*
 * Preconfigures the FFImageLoading cached image so each new instance starts hidden, shows the same
 * bundled picture while loading and on error, keeps cached images for 31 days, fades in,
 * downsamples to its view size, and crops to a circle.
 */
using FFImageLoading.Forms;

namespace DALNONO.Mobile.Controls
{
    /// <summary>
    /// Custom cached image with placeholder etc. default.
    /// </summary>
    public partial class CachedImage : FFImageLoading.Forms.CachedImage
    {
        public CachedImage()
        {
            IsVisible = false; //only show when set
            LoadingPlaceholder = Xamarin.Forms.ImageSource.FromFile("defaultuserimage.png");
            ErrorPlaceholder = Xamarin.Forms.ImageSource.FromFile("defaultuserimage.png");
            CacheDuration = System.TimeSpan.FromDays(31);
            FadeAnimationEnabled = true;
            FadeAnimationDuration = 300; //default is too short.
            DownsampleToViewSize = true;
            LoadingDelay = 300;
            // The chained assignment centres the image on both axes.
            VerticalOptions = HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
            Margin = new Xamarin.Forms.Thickness(16);
            Aspect = Xamarin.Forms.Aspect.AspectFill;
            var transform = new FFImageLoading.Transformations.CircleTransformation();
            // Appended to the base Transformations list, so any transformations added later run
            // after the circle crop.
            Transformations.Add(transform);
        }

    }
}
