/*
 * Small round toggle chip that shows an icon glyph and switches between two background colors as
 * IsToggled changes. A consumer sets UserId and OnSelectionChange, and each real change of
 * IsToggled invokes that callback with the id and the new state. The callback and the id are plain
 * properties, not bindable ones, so they must be assigned before toggling for the notification to
 * carry them.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace DALNONO.Mobile.Controls
{
    public class ShareSwitch : Frame
    {
        private bool isToggled;

        private readonly Label label;

        public ShareSwitch()
        {
            label = new Label
            {
                Text = "\ue876",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)Xamarin.Forms.Application.Current.Resources["MaterialIconFont"],
                FontSize = 20
            };
            Content = label;
            // isToggled is still false here, so every new switch starts with the untoggled color.
            BackgroundColor = isToggled ? Color.FromHex("#669999") : Color.FromHex("#E0DED8");
            Padding = new Thickness(0);
            Margin = new Thickness(0);
            HasShadow = false;
            HeightRequest = 25;
            WidthRequest = 25;
            // Half of the 25-unit width and height, 12.5, so the frame renders as a circle.
            CornerRadius = 25 / 2f;
        }
        public Action<string, bool> OnSelectionChange
        {
            get => onSelectionChange;
            set
            {
                if (Equals(OnSelectionChange, value))
                {
                    return;
                }

                onSelectionChange = value;
                OnPropertyChanged();
            }
        }

        public string UserId
        {
            get => userId;
            set
            {
                if (string.Equals(userId, value, StringComparison.Ordinal))
                {
                    return;
                }

                userId = value;
                OnPropertyChanged();
            }
        }

        public bool IsToggled
        {
            get { return isToggled; }
            set
            {
                if (value != isToggled)
                {
                    isToggled = value;
                    OnPropertyChanged();
                    // A null callback is skipped, and the background is still recolored on the
                    // next line.
                    OnSelectionChange?.Invoke(UserId, value);
                    BackgroundColor = isToggled ? Color.FromHex("#669999") : Color.FromHex("#E0DED8");
                }
            }
        }

        private Action<string, bool> onSelectionChange;
        private string userId;
    }
}
