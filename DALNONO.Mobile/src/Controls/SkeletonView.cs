/*
 * Placeholder box whose opacity rises from 0.2 to 1 over the first half second, falls back over
 * the second, and repeats forever.
 */
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class SkeletonView : BoxView
    {
        public SkeletonView()
        {
            var animation = new Animation();
            animation.WithConcurrent(f => Opacity = f, 0.2, 1, Easing.Linear, 0, 0.5);
            animation.WithConcurrent(f => Opacity = f, 1, 0.2, Easing.Linear, 0.5, 1);

            this.Animate("FadeInOut", animation, 16, 1000, Easing.Linear, null, () => true);
        }
    }
}
