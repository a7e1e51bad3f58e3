using DALNONO.Mobile.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile
{
    public partial class App : Xamarin.Forms.Application
    {
        private DataTemplate CreateOpenItemTemplate()
        {
            // The factory runs once per item, so each row gets its own views, and the bindings
            // below resolve against that row's item.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0)
                };

                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenItem"));
                // "." passes the item itself to OpenItem, so the command knows which row was
                // tapped.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tap);

                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });

                var topLine = new BoxView
                {
                    VerticalOptions = LayoutOptions.Start,
                    BackgroundColor = (Color)Resources["Gray"],
                    HeightRequest = 2
                };
                Grid.SetRow(topLine, 0);
                Grid.SetColumnSpan(topLine, 2);
                grid.Children.Add(topLine);

                var title = new Label
                {
                    Margin = new Thickness(30, 0, 0, 0),
                    Style = (Style)Resources["Subtitle1Regular"],
                    VerticalTextAlignment = TextAlignment.Center
                };
                title.SetBinding(Label.TextProperty, new Binding("Title"));
                // No column is set, so the title takes column 0, the star width left beside the
                // 30-unit arrow column.
                Grid.SetRow(title, 1);
                grid.Children.Add(title);

                var arrowFrame = new Frame
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0),
                    CornerRadius = 0,
                    HasShadow = false,
                    Padding = new Thickness(5, 10)
                };
                // The source is the shared settings object, not the row's item, so the colour
                // follows the user's setting. Border and background share it so the cell reads as
                // one solid block.
                arrowFrame.SetBinding(Frame.BorderColorProperty, new Binding("SecondaryColor", source: SettingsHelper.Current));
                arrowFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("SecondaryColor", source: SettingsHelper.Current));
                arrowFrame.Content = new Image
                {
                    Source = "ArrowRightLargeLight.png",
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(arrowFrame, 1);
                Grid.SetRow(arrowFrame, 1);
                grid.Children.Add(arrowFrame);

                var bottomLine = new BoxView
                {
                    BackgroundColor = (Color)Resources["Gray"],
                    VerticalOptions = LayoutOptions.End,
                    HeightRequest = 2
                };
                Grid.SetRow(bottomLine, 2);
                Grid.SetColumnSpan(bottomLine, 2);
                grid.Children.Add(bottomLine);

                return grid;
            });
        }
    }
}
