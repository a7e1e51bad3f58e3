using DALNONO.Mobile.Controls;
using Xamarin.Forms;

namespace DALNONO.Mobile.Views.ServiceRequest
{
    public partial class ServiceRequestDetailView : ContentPage
    {
        private DataTemplate CreateItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // Fixed 72-unit row height; the two star rows share what remains after the 1-unit
                // divider row, about 35.5 each.
                var grid = new Grid
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HeightRequest = 72,
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                // The casts fail with a NullReferenceException if the key is missing, since
                // FindResource then returns null and Color is a value type.
                var iconLabel = new Label
                {
                    Style = (Style)FindResource("MaterialIconFont"),
                    FontSize = 26,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindResource("BlackInavtive"),
                    Margin = new Thickness(0)
                };
                iconLabel.SetBinding(Label.TextProperty, "IconCode");
                Grid.SetColumn(iconLabel, 0);
                // Spans both star rows so the icon centres against the placeholder bar and the
                // secondary text together.
                Grid.SetRowSpan(iconLabel, 2);
                grid.Children.Add(iconLabel);

                var skeleton = new SkeletonView();
                skeleton.SetValue(BoxView.CornerRadiusProperty, new CornerRadius(6));
                // The right margin of 70 keeps the bar shorter than the text below, and the bottom
                // margin of 3 keeps it off the second row.
                skeleton.Margin = new Thickness(10, 9, 70, 3);
                Grid.SetColumn(skeleton, 1);
                Grid.SetRow(skeleton, 0);
                skeleton.HeightRequest = 10;
                skeleton.BackgroundColor = Color.FromHex("#CCCCCC");
                skeleton.WidthRequest = 5;
                grid.Children.Add(skeleton);

                var secondLabel = new Label
                {
                    Margin = new Thickness(10, 0, 16, 0)
                };
                Grid.SetColumn(secondLabel, 1);
                Grid.SetRow(secondLabel, 1);
                secondLabel.SetBinding(Label.TextProperty, "SecodText");
                secondLabel.Style = (Style)FindResource("Body2SansRegular");
                secondLabel.TextColor = (Color)FindResource("BlackMediumEmphasis");
                secondLabel.MaxLines = 2;
                secondLabel.LineBreakMode = LineBreakMode.TailTruncation;
                grid.Children.Add(secondLabel);

                // Placed only in column 1 with a left margin, so the line starts past the icon
                // column.
                var divider = new BoxView();
                Grid.SetRow(divider, 2);
                divider.Margin = new Thickness(10, 0, 0, 0);
                Grid.SetColumn(divider, 1);
                divider.BackgroundColor = Color.FromHex("#E2E2E2");
                divider.HeightRequest = 1;
                grid.Children.Add(divider);

                return grid;
            });
        }

        /// <summary>
        /// Looks up a key in this page's resources first, then in the application's, so a page
        /// entry with the same key wins; returns null when neither has it.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Application.Current can be null outside a running app, so it is checked before its
            // resources are read.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
