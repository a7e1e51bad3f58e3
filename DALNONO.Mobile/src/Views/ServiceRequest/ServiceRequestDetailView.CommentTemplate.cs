/*
 * Builds, in code, the view for one comment on the service request detail page: a two-column grid
 * with a round initials badge on the left and, on the right, a header line of name and relative
 * date above the comment text. Each shown value comes from a binding with no explicit source, so
 * it reads the binding context the created grid receives. Every style and color is looked up
 * through FindStaticResource, which searches the supplied parent elements before the application
 * resources. Each call to LoadDataTemplate builds a new tree of views.
 */
namespace DALNONO.Mobile.Views.ServiceRequest {
    using System;

    public partial class ServiceRequestDetailView : Xamarin.Forms.ContentPage {
        private sealed partial class CommentTemplateLoader {
            /// <summary>
            /// Searched in array order for resources, and the first element whose Resources holds
            /// the key wins. When null, only the application resources are used.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate() {
                Xamarin.Forms.Grid template_content = new Xamarin.Forms.Grid {
                    Margin = new Xamarin.Forms.Thickness(0, 14, 0, 0),
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };
                // The fixed 70-unit column holds the 34-unit badge centered, leaving 18 units on
                // each side. The star column takes the remaining width for the header and body.
                template_content.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(70) });
                template_content.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = Xamarin.Forms.GridLength.Star });
                // Both rows size to their content: row 0 holds the header and row 1 the comment
                // text.
                template_content.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto });
                template_content.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto });

                Xamarin.Forms.Label initialsLabel = new Xamarin.Forms.Label {
                    FontSize = 14,
                    TextColor = Xamarin.Forms.Color.White,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
                };
                initialsLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("CommentatorNameInitials"));

                Xamarin.Forms.Grid initialsGrid = new Xamarin.Forms.Grid();
                initialsGrid.Children.Add(initialsLabel);

                // A CornerRadius of 17, half the 34-unit width and height, makes the frame a
                // circle. Zero padding lets the inner grid fill it, so the centered label sits in
                // the middle of the badge.
                Xamarin.Forms.Frame initialsFrame = new Xamarin.Forms.Frame {
                    CornerRadius = 17,
                    HeightRequest = 34,
                    WidthRequest = 34,
                    BorderColor = Xamarin.Forms.Color.Transparent,
                    Padding = new Xamarin.Forms.Thickness(0),
                    HasShadow = true,
                    Margin = new Xamarin.Forms.Thickness(0),
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Start,
                    HorizontalOptions = Xamarin.Forms.LayoutOptions.Center,
                    Content = initialsGrid
                };
                Xamarin.Forms.Grid.SetColumn(initialsFrame, 0);
                // Spanning both rows keeps the badge beside the header and the body.
                // VerticalOptions Start pins it to the top when the comment wraps over many lines.
                Xamarin.Forms.Grid.SetRowSpan(initialsFrame, 2);
                // The bound value sets the badge fill, so each comment can get its own color
                // behind white initials.
                initialsFrame.SetBinding(Xamarin.Forms.VisualElement.BackgroundColorProperty, new Xamarin.Forms.Binding("ColorIndex"));
                template_content.Children.Add(initialsFrame);

                Xamarin.Forms.Span nameSpan = new Xamarin.Forms.Span {
                    Style = (Xamarin.Forms.Style)FindStaticResource("Subtitle2Regular"),
                    TextColor = (Xamarin.Forms.Color)FindStaticResource("BlackHighEmphasis")
                };
                nameSpan.SetBinding(Xamarin.Forms.Span.TextProperty, new Xamarin.Forms.Binding("CommentedByName"));

                // This fixed run of spaces separates name and date inside one formatted label, so
                // both stay on the single 24-unit header line.
                Xamarin.Forms.Span spacerSpan = new Xamarin.Forms.Span {
                    Text = "     ",
                    Style = (Xamarin.Forms.Style)FindStaticResource("CaptionCapitalGray")
                };

                Xamarin.Forms.Span dateSpan = new Xamarin.Forms.Span {
                    Style = (Xamarin.Forms.Style)FindStaticResource("CaptionCapital"),
                    TextColor = (Xamarin.Forms.Color)FindStaticResource("BlackInavtive")
                };
                dateSpan.SetBinding(Xamarin.Forms.Span.TextProperty, new Xamarin.Forms.Binding("CreateDateRelativeFromString"));

                Xamarin.Forms.FormattedString headerText = new Xamarin.Forms.FormattedString();
                headerText.Spans.Add(nameSpan);
                headerText.Spans.Add(spacerSpan);
                headerText.Spans.Add(dateSpan);

                Xamarin.Forms.Label headerLabel = new Xamarin.Forms.Label {
                    Margin = new Xamarin.Forms.Thickness(10, 0, 16, 0),
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    HeightRequest = 24,
                    FormattedText = headerText
                };
                Xamarin.Forms.Grid.SetColumn(headerLabel, 1);
                Xamarin.Forms.Grid.SetRow(headerLabel, 0);
                template_content.Children.Add(headerLabel);

                // Margin top of 3 adds a small gap below the header. The left inset of 10 matches
                // the header so both texts align.
                Xamarin.Forms.Label commentLabel = new Xamarin.Forms.Label {
                    Margin = new Xamarin.Forms.Thickness(10, 3, 4, 0)
                };
                Xamarin.Forms.Grid.SetColumn(commentLabel, 1);
                Xamarin.Forms.Grid.SetRow(commentLabel, 1);
                commentLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("CommnetsStringUIFormat"));
                commentLabel.Style = (Xamarin.Forms.Style)FindStaticResource("Body2SansRegular");
                commentLabel.TextColor = (Xamarin.Forms.Color)FindStaticResource("BlackHighEmphasis");
                template_content.Children.Add(commentLabel);

                return template_content;
            }

            /// <summary>
            /// Casts at the call sites throw if a found resource has a different type.
            /// Application.Current must be set, and its indexer throws when the key exists nowhere.
            /// </summary>
            private object FindStaticResource(string key) {
                if (parentValues != null) {
                    foreach (object parent in parentValues) {
                        // Entries that are not VisualElements, or that have no Resources, are
                        // skipped rather than failing the lookup.
                        if (parent is Xamarin.Forms.VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value)) {
                            return value;
                        }
                    }
                }
                return Xamarin.Forms.Application.Current.Resources[key];
            }
        }
    }
}
