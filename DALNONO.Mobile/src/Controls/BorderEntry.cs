/*
 * Entry control that exposes a border color and a transparency flag as bindable properties for
 * other code to draw from. On focus it saves the current border color and swaps in a fixed
 * highlight color. On unfocus it puts the saved color back, so a border color set while focused is
 * overwritten when focus leaves.
 */
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class BorderEntry : Entry
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(BorderEntry), Color.White, BindingMode.OneWay);
        public static readonly BindableProperty TransparentProperty = BindableProperty.Create("Transparent", typeof(bool), typeof(BorderEntry), true, BindingMode.OneWay);

        /// <summary>
        /// Border color captured by the last Focused event; only the Unfocused handler reads it.
        /// </summary>
        private Color preFocusColor;

        public BorderEntry()
        {
            this.Focused += (sender, e) =>
            {
                this.preFocusColor = this.BorderColor;
                this.BorderColor = Color.FromHex("669999");
            };
            this.Unfocused += (sender, e) =>
            {
                this.BorderColor = this.preFocusColor;
            };
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set
            {
                if (BorderColor == value)
                {
                    return;
                }

                SetValue(BorderColorProperty, value);
                OnPropertyChanged();
            }
        }

        public bool Transparent
        {
            get => (bool)GetValue(TransparentProperty);
            set
            {
                if (Transparent == value)
                {
                    return;
                }

                SetValue(TransparentProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
