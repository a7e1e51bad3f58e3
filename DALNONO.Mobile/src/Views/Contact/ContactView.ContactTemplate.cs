/*
 * Builds, in code, the visual tree for one contact entry: a three-row Grid holding a header with
 * the name and optional title, a details section, and a one-unit divider. The details section has
 * an open-hours block that expands and collapses, a phone row and a mail row. Text and visibility
 * bind to the item's own BindingContext. Tap commands bind to the page's BindingContext through
 * root, so root must be set before LoadDataTemplate runs. Styles, converters, colors and the
 * nested hour template are fetched by key through Resource, which checks page resources first and
 * then application resources.
 */
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.Contact {
    
    
    public partial class ContactView : Xamarin.Forms.ContentPage {
        
    private Xamarin.Forms.StackLayout stack;

    private Xamarin.Forms.StackLayout openHourHeader;

    private Xamarin.Forms.Label phoneOpen;

    private Xamarin.Forms.Label openStatus;

    private Xamarin.Forms.Label openToday;

    private Xamarin.Forms.Image openArrow;

    private DALNONO.Mobile.Controls.RepeaterView customRepeater;

        private sealed partial class ContactTemplateLoader
        {
            internal object[] parentValues;
            /// <summary>
            /// The page that supplies resources and command bindings. Resource dereferences it
            /// directly, so it must be non-null whenever LoadDataTemplate is called.
            /// </summary>
            internal ContactView root;

            /// <summary>
            /// Creates a fresh element tree on each call, so every repeated item gets its own
            /// controls and bindings. The header stays in the default row 0, the details go in row
            /// 1 and the divider in row 2.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var headerStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.End,
                    Padding = new Thickness(20, 20, 20, 0)
                };

                var nameLabel = new Label
                {
                    Style = (Style)Resource("H6SemiBold"),
                    Margin = new Thickness(0, 5, 0, -3)
                };
                // The negative bottom margin pulls the title line up beneath the name.
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                headerStack.Children.Add(nameLabel);

                var titleLabel = new Label
                {
                    Style = (Style)Resource("Body2SansRegularGray"),
                    Margin = new Thickness(0, 0, 0, 9)
                };
                Grid.SetRow(titleLabel, 1);
                // The StringNotEmpty converter drives visibility, so contacts with an empty Title
                // take up no header space.
                titleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Title", converter: (IValueConverter)Resource("StringNotEmpty")));
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                headerStack.Children.Add(titleLabel);

                grid.Children.Add(headerStack);

                var detailsStack = new StackLayout();
                Grid.SetRow(detailsStack, 1);

                var openHoursStack = new StackLayout
                {
                    Padding = new Thickness(20, 15, 5, 0)
                };
                // Without HasOpenHours, the whole block is hidden, including its header and tap
                // target.
                openHoursStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasOpenHours"));

                var openHoursHeader = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                var toggleTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The command comes from the page's view model rather than the item, because the
                // binding source is root. The "." parameter passes the item itself, so the page
                // knows which contact's hours to toggle.
                toggleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ToggleShowOpenHours", source: root));
                toggleTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                openHoursHeader.GestureRecognizers.Add(toggleTap);

                var clockIcon = new Label
                {
                    Style = (Style)Resource("IconFontOrange"),
                    Text = "\uE930"
                };
                openHoursHeader.Children.Add(clockIcon);

                var statusLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center
                };
                statusLabel.SetBinding(Label.TextProperty, new Binding("StatusString"));
                // The status text color follows IsOpen through the BoolToColor converter. The text
                // itself comes separately from StatusString.
                statusLabel.SetBinding(Label.TextColorProperty, new Binding("IsOpen", converter: (IValueConverter)Resource("BoolToColor")));
                statusLabel.Style = (Style)Resource("Subtitle2RegularGray");
                openHoursHeader.Children.Add(statusLabel);

                var separatorLabel = new Label
                {
                    Text = "·",
                    VerticalTextAlignment = TextAlignment.Center,
                    Style = (Style)Resource("Subtitle2RegularGray")
                };
                openHoursHeader.Children.Add(separatorLabel);

                var todayLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center
                };
                todayLabel.SetBinding(Label.TextProperty, new Binding("OpenTodayString"));
                todayLabel.Style = (Style)Resource("Subtitle2RegularGray");
                openHoursHeader.Children.Add(todayLabel);

                var arrowLabel = new Label
                {
                    Style = (Style)Resource("IconFontOrange")
                };
                // The arrow rotation and the repeater's visibility both bind to ShowOpenHours, so
                // the arrow turns whenever the list shows or hides.
                arrowLabel.SetBinding(VisualElement.RotationProperty, new Binding("ShowOpenHours", converter: (IValueConverter)Resource("BoolToRotation")));
                arrowLabel.FontSize = 16;
                arrowLabel.Text = "\uE921";
                openHoursHeader.Children.Add(arrowLabel);

                openHoursStack.Children.Add(openHoursHeader);

                var hoursRepeater = new DALNONO.Mobile.Controls.RepeaterView
                {
                    Margin = new Thickness(44, 10)
                };
                hoursRepeater.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowOpenHours"));
                // Animation is switched off for this nested repeater.
                hoursRepeater.SetValue(DALNONO.Mobile.Controls.RepeaterView.AnimatedProperty, false);
                hoursRepeater.SetBinding(DALNONO.Mobile.Controls.RepeaterView.ItemsSourceProperty, new Binding("OpenHours"));
                // Each hour row uses the HourTemplate resource. The cast throws if that key holds
                // something other than a DataTemplate.
                hoursRepeater.ItemTemplate = (DataTemplate)Resource("HourTemplate");
                openHoursStack.Children.Add(hoursRepeater);

                detailsStack.Children.Add(openHoursStack);

                var phoneStack = new StackLayout
                {
                    Padding = new Thickness(20, 15, 20, 0)
                };
                // The phone row appears only when the converter reports a non-empty Phonenumber. A
                // tap sends that same string to the page's DoCall command.
                phoneStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("Phonenumber", converter: (IValueConverter)Resource("StringNotEmpty")));
                phoneStack.Orientation = StackOrientation.Horizontal;
                var callTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                callTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DoCall", source: root));
                callTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Phonenumber"));
                phoneStack.GestureRecognizers.Add(callTap);

                var phoneIcon = new Label
                {
                    Style = (Style)Resource("IconFontOrange"),
                    Text = "\uE90B"
                };
                phoneStack.Children.Add(phoneIcon);

                var phoneLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center
                };
                phoneLabel.SetBinding(Label.TextProperty, new Binding("Phonenumber"));
                phoneLabel.Style = (Style)Resource("Subtitle2RegularGray");
                phoneStack.Children.Add(phoneLabel);

                detailsStack.Children.Add(phoneStack);

                var mailStack = new StackLayout
                {
                    Padding = new Thickness(20, 15, 20, 0)
                };
                // The mail row mirrors the phone row: Email controls visibility through the same
                // converter and is passed to the page's DoMail command.
                mailStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("Email", converter: (IValueConverter)Resource("StringNotEmpty")));
                mailStack.Orientation = StackOrientation.Horizontal;
                var mailTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                mailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DoMail", source: root));
                mailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Email"));
                mailStack.GestureRecognizers.Add(mailTap);

                var mailIcon = new Label
                {
                    Style = (Style)Resource("IconFontOrange"),
                    Text = "\uE980"
                };
                mailStack.Children.Add(mailIcon);

                var mailLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center
                };
                mailLabel.SetBinding(Label.TextProperty, new Binding("Email"));
                mailLabel.Style = (Style)Resource("Subtitle2RegularGray");
                mailStack.Children.Add(mailLabel);

                detailsStack.Children.Add(mailStack);

                grid.Children.Add(detailsStack);

                // The divider is a one-unit-high BoxView. The Gray resource is cast to Color, so a
                // value of any other type throws an InvalidCastException.
                var divider = new BoxView
                {
                    Margin = new Thickness(0, 20, 0, 0),
                    BackgroundColor = (Color)Resource("Gray"),
                    HeightRequest = 1
                };
                Grid.SetRow(divider, 2);
                grid.Children.Add(divider);

                return grid;
            }

            /// <summary>
            /// A key defined on the page shadows one with the same name in the application. For
            /// example, if "H6SemiBold" exists only in application resources, TryGetValue fails and
            /// the fallback returns it. Indexing a ResourceDictionary with a key found in neither
            /// place throws KeyNotFoundException.
            /// </summary>
            private object Resource(string key)
            {
                // The null check allows pages that define no resources of their own; those go
                // straight to the application lookup.
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;
                return Application.Current.Resources[key];
            }
        }
    }
}
