using DALNONO.Mobile.ViewModels.ServiceRequest;
using DALNONO.Mobile.Views.Extensions;
using DALNENIX.Mobile.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.ServiceRequest
{
    [XamlFilePath("Views/ServiceRequest/ServiceRequestDetailView.xaml")]
    public partial class ServiceRequestDetailView : ContentPage
    {
        private View CreateEntryItemView()
        {
            var layout = new StackLayout();
            // The StateLayout attached properties on this StackLayout decide which view is shown.
            // While the bound "CurrentStateTest" is Loading, the template below replaces the grid.
            layout.SetBinding(StateLayout.CurrentStateProperty, "CurrentStateTest");
            // The row index only takes effect once this view is placed in a Grid that has at least
            // five rows.
            Grid.SetRow(layout, 4);

            var loadingState = new StateView
            {
                StateKey = LayoutState.Loading,
                Template = new DataTemplate(CreateLoadingStateView)
            };
            StateLayout.GetStateViews(layout).Add(loadingState);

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
            // The third row is one unit high and holds only the separator. So the two text rows
            // split the remaining 71 of the 72 units, about 35.5 each.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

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
            // The icon spans the title and description rows but not the separator row. The
            // separator sits in column 1 only, so the line starts after the 70-wide icon column
            // plus a margin of 10.
            Grid.SetRowSpan(iconLabel, 2);
            grid.Children.Add(iconLabel);

            var firstLabel = new Label
            {
                Margin = new Thickness(10, 0, 16, 0),
                VerticalTextAlignment = TextAlignment.End,
                Style = (Style)FindResource("Subtitle1Regular"),
                TextColor = (Color)FindResource("BlackHighEmphasis"),
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetColumn(firstLabel, 1);
            Grid.SetRow(firstLabel, 0);
            firstLabel.SetBinding(Label.TextProperty, "FirstText");
            grid.Children.Add(firstLabel);

            var secondLabel = new Label
            {
                Margin = new Thickness(10, 0, 16, 0),
                Style = (Style)FindResource("Body2SansRegular"),
                TextColor = (Color)FindResource("BlackMediumEmphasis"),
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetColumn(secondLabel, 1);
            Grid.SetRow(secondLabel, 1);
            // Binding paths are matched by name at runtime. A mismatch leaves the label empty with
            // no compile-time error.
            secondLabel.SetBinding(Label.TextProperty, "SecodText");
            grid.Children.Add(secondLabel);

            var separator = new BoxView
            {
                Margin = new Thickness(10, 0, 0, 0),
                BackgroundColor = Color.FromHex("#E2E2E2"),
                HeightRequest = 1
            };
            Grid.SetRow(separator, 2);
            Grid.SetColumn(separator, 1);
            grid.Children.Add(separator);

            layout.Children.Add(grid);
            return layout;
        }

        /// <summary>
        /// Looks a key up in this page's resources first, then falls back to the application's
        /// resources. The fallback indexer throws KeyNotFoundException if the key is in neither
        /// place.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
