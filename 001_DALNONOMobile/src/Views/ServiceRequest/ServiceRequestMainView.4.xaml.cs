using DALNONO.Mobile.Core.Models;
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.ViewModels.ServiceRequest;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.ServiceRequest
{
    [Module("fault-report")]
    public partial class ServiceRequestMainView : ContentPage
    {
        private ViewCell LoadDataTemplate()
        {
            // Rows are fixed: 0 header, 1 description, 2 change date, 3 an empty 8-unit gap, 4 the
            // 1-unit divider. Each child below is placed by these row indexes.
            Grid grid;
            StackLayout headerStack;
            grid = new Grid
            {
                RowSpacing = 1,
                Margin = new Thickness(16, 16, 0, 0),
                RowDefinitions =
                {
                    new RowDefinition {Height = 16},
                    new RowDefinition {Height = 24},
                    new RowDefinition {Height = 20},
                    new RowDefinition {Height = 8},
                    new RowDefinition {Height = 1}
                }
            };
            var tapGesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
            };
            // The cell's BindingContext is the request item, so the command is read from the
            // BindingContext of root instead, which keeps one page-level command for all rows.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OnItemSelected", source: root));
            // Binding to "." passes the whole request item of this row to OnItemSelected, not a
            // single property.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            // The recognizer sits on the grid, so a tap anywhere in the row, including the gap
            // rows, selects it.
            grid.GestureRecognizers.Add(tapGesture);

            var ticketIdLabel = new Label {Style = (Style) App.Current.Resources["OverlineSemiBold"], VerticalTextAlignment = TextAlignment.Center, Effects = {new DALNONO.Mobile.Effects.LabelTextKerningEffect {Kerning = .15f} } };
            // The path "TickedId" must match the item property name exactly, or the label stays
            // empty.
            ticketIdLabel.SetBinding(Label.TextProperty, new Binding("TickedId"));
            var statusLabel = new Label {Style = (Style) App.Current.Resources["OverlineSemiBold"], VerticalTextAlignment = TextAlignment.Center, Effects = {new DALNONO.Mobile.Effects.LabelTextKerningEffect {Kerning = .15f} } };
            statusLabel.SetBinding(Label.TextProperty, new Binding("StatusToUpper"));
            // The number, a literal dash and the status are kept in one horizontal stack so they
            // share row 0.
            headerStack = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Children =
                {
                    ticketIdLabel,
                    new Label {Text = "-", Style = (Style) App.Current.Resources["OverlineSemiBold"], VerticalTextAlignment = TextAlignment.Center, Effects = {new DALNONO.Mobile.Effects.LabelTextKerningEffect {Kerning = .15f} } },
                    statusLabel
                },
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(headerStack, 0);
            grid.Children.Add(headerStack);

            var descriptionLabel = new Label
            {
                Style = (Style) App.Current.Resources["Subtitle1Regular"],
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                Margin = new Thickness(0, 0, 10, 0)
            };
            descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
            Grid.SetRow(descriptionLabel, 1);
            grid.Children.Add(descriptionLabel);

            var changeDateSpan = new Span
            {
                Style = (Style)App.Current.Resources["CaptionCapitalGray"]
            };
            // Only this span is bound. The "Last updated " prefix span is static.
            changeDateSpan.SetBinding(Span.TextProperty, new Binding("ChangeDateTimeString"));
            var updatedLabel = new Label
            {
                Style = (Style)App.Current.Resources["Body2SansRegularGray"],
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span
                        {
                            Text = "Last updated ",
                            Style = (Style)App.Current.Resources["CaptionCapitalGray"]
                        },
                        changeDateSpan
                    }
                }
            };
            updatedLabel.SetBinding(Label.TextProperty, new Binding("ChangeDateTimeString"));
            Grid.SetRow(updatedLabel, 2);
            grid.Children.Add(updatedLabel);

            var separator = new BoxView
            {
                Color = (Color)App.Current.Resources["Gray"],
                HeightRequest = 1
            };
            // Row 3 is left empty, so the divider sits 8 units below the date.
            Grid.SetRow(separator, 4);
            grid.Children.Add(separator);
            return new ViewCell
            {
                View = grid
            };
        }
    }
}
