using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Contact
{
    [Module("contacts")]
    [XamlFilePath("Views/Contact/ContactView.xaml")]
    public partial class ContactView : ContentPage
    {
        private DataTemplate CreateOpeningHourTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                // Headless layout adds no native view of its own, keeping each row lighter.
                CompressedLayout.SetIsHeadless(layout, true);

                var dayLabel = new Label
                {
                    Style = (Style)GetResource("Subtitle2RegularGray"),
                    WidthRequest = 110d
                };
                dayLabel.SetBinding(Label.TextProperty, new Binding("DayName", converter: (IValueConverter)GetResource("FirstLetterUppercase")));
                dayLabel.Triggers.Add(CreateOpenTodayTrigger());
                layout.Children.Add(dayLabel);

                var timeLabel = new Label
                {
                    Style = (Style)GetResource("Subtitle2RegularGray"),
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.End
                };
                timeLabel.SetBinding(Label.TextProperty, "TimeString");
                timeLabel.Triggers.Add(CreateOpenTodayTrigger());
                layout.Children.Add(timeLabel);

                return layout;
            });
        }

        /// <summary>
        /// Builds a fresh trigger per call because a trigger instance belongs to one element; the
        /// day and time labels each need their own. Value is the string "True", which the trigger
        /// compares against the bound boolean.
        /// </summary>
        private static DataTrigger CreateOpenTodayTrigger()
        {
            var trigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("HasOpenTimeToday"),
                Value = "True"
            };
            trigger.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            return trigger;
        }

        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Falls back to application resources when the page lacks the key; the indexer there
            // throws if the key is absent everywhere, and a null current application yields null.
            return Application.Current?.Resources[key];
        }
    }
}
