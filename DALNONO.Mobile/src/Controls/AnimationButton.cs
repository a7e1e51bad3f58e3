/*
 * A button that shakes sideways whenever its AnimationEnabled bindable property changes to true,
 * after a half-second delay.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class AnimationButton : Button
    {
        #region Public Constructors

        public AnimationButton()
        {
        }

        #endregion

        #region Public Properties

        public bool AnimationEnabled
        {
            get { return (bool)GetValue(AnimationEnabledProperty); }
            set
            {
                // Equal values return early, so an already true flag must go false and back to
                // true to replay the shake.
                if (AnimationEnabled == value)
                {
                    return;
                }
                SetValue(AnimationEnabledProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region Properties

        public static readonly BindableProperty AnimationEnabledProperty = BindableProperty.Create(nameof(AnimationEnabled), typeof(bool),
            typeof(AnimationButton), false, BindingMode.TwoWay, null,
            async (bindable, oldValue, newValue) =>
            {
                // Changing to false runs nothing and does not stop a shake under way.
                if (bindable is AnimationButton button && newValue is bool animationEnabled && animationEnabled)
                {
                    await Task.Delay(500);

                    uint swingDuration = 50;

                    // Six 50 ms moves swinging 15, 10 then 5 units to each side, about 300 ms in
                    // all.
                    await button.TranslateTo(-15, 0, swingDuration);
                    await button.TranslateTo(15, 0, swingDuration);
                    await button.TranslateTo(-10, 0, swingDuration);
                    await button.TranslateTo(10, 0, swingDuration);
                    await button.TranslateTo(-5, 0, swingDuration);
                    await button.TranslateTo(5, 0, swingDuration);

                    // Returns the button to its resting position after the final move leaves it at
                    // 5.
                    button.TranslationX = 0;
                }

            });

        #endregion
    }
}
