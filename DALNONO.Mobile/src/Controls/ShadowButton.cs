/*
 * Button carrying a bindable boolean Shadow that defaults to true and binds two-way by default,
 * with the CLR property wrapping GetValue and SetValue.
 */
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class ShadowButton : Button
    {
        public static readonly BindableProperty ShadowProperty = BindableProperty.Create(
        propertyName: "Shadow",
        returnType: typeof(bool),
        declaringType: typeof(ShadowButton),
        defaultValue: true,
        defaultBindingMode: BindingMode.TwoWay);

        public bool Shadow
        {
            get { return (bool)GetValue(ShadowProperty); }
            set
            {
                // Returns early on an equal value, so a no-op assignment raises no change
                // notification.
                if (Shadow == value)
                    return;
                SetValue(ShadowProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
