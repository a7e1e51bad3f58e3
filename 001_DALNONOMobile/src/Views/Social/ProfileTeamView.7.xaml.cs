using Xamarin.Forms;

using DALNONO.Mobile.Controls;

namespace DALNONO.Mobile.Views.Social
{
    public partial class ProfileTeamView : ContentPage
    {
        private static readonly Color SkeletonColor = new Color(0.8, 0.8, 0.8, 1);

        private class PersonSkeleton
        {
            internal static View Create()
            {
                var grid = new Grid
                {
                    Padding = new Thickness(20, 20, 0, 0),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(30) },
                        new RowDefinition { Height = new GridLength(30) }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(65) },
                        new ColumnDefinition { Width = new GridLength(2) },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(40) }
                    }
                };

                var avatar = new SkeletonView();
                // Corner radius 32.5 is half the 65-wide avatar column, so the placeholder draws
                // as a circle, provided the cell is square.
                avatar.SetValue(BoxView.CornerRadiusProperty, new CornerRadius(32.5));
                // Spanning both 30-high rows makes the avatar cell 60 tall, beside the two text
                // bars.
                Grid.SetRowSpan(avatar, 2);
                Grid.SetColumn(avatar, 0);
                avatar.BackgroundColor = SkeletonColor;
                grid.Children.Add(avatar);

                var firstLine = new SkeletonView();
                firstLine.SetValue(BoxView.CornerRadiusProperty, new CornerRadius(6));
                Grid.SetRow(firstLine, 0);
                // Column 1 is a fixed 2-unit gap, so the bars sit in the star column between the
                // avatar and the empty 40-unit right column.
                Grid.SetColumn(firstLine, 2);
                firstLine.Margin = new Thickness(4);
                firstLine.BackgroundColor = SkeletonColor;
                grid.Children.Add(firstLine);

                var secondLine = new SkeletonView();
                secondLine.SetValue(BoxView.CornerRadiusProperty, new CornerRadius(6));
                Grid.SetRow(secondLine, 1);
                Grid.SetColumn(secondLine, 2);
                secondLine.Margin = new Thickness(4);
                secondLine.BackgroundColor = SkeletonColor;
                grid.Children.Add(secondLine);

                return grid;
            }
        }

        private View CreateNameCaption()
        {
            var label = new Label();
            // Binds to "Name" on whatever BindingContext the label inherits.
            label.SetBinding(Label.TextProperty, "Name");
            label.Style = FindStyle("CaptionCapitalPetrol");
            label.Padding = new Thickness(20, 5, 15, 5);
            return label;
        }

        private Style FindStyle(string key)
        {
            // Page resources are checked before application resources, so a page-level style with
            // the same key wins.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;

            // Null when neither dictionary has the key or the entry is not a Style; the label then
            // keeps its default look.
            return null;
        }
    }
}
