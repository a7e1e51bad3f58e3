using DALNONO.Common.Utilities;
using DALNONO.Mobile.Cache;
using DALNONO.Mobile.Events;
using DALNONO.Mobile.Extensions;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.ViewModels.Social;
using DALNONO.Mobile.ViewModels;
using DALNONO.Mobile.Views.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Social
{
    [Module("myteam")]
    public partial class ProfileTeamView : ContentPage
    {
        #region Templates

        /// <summary>
        /// Builds one row of the team list in code; every command binding reaches back to the page
        /// passed in.
        /// </summary>
        private sealed class TeamMemberTemplate
        {
            private readonly ProfileTeamView root;

            internal TeamMemberTemplate(ProfileTeamView root)
            {
                this.root = root;
            }

            internal object LoadDataTemplate()
            {
                // Four columns: avatar (auto), a fixed 7-unit gap, text (star), SMS icon (auto).
                // Two equal star rows split the 62-unit height, 31 each, between name and birth
                // line.
                var layoutGrid = new Grid
                {
                    Padding = new Thickness(20, 0, 15, 0),
                    HeightRequest = 62,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition
                        {
                            Width = GridLength.Auto
                        },
                        new ColumnDefinition
                        {
                            Width = new GridLength(7, GridUnitType.Absolute)
                        },
                        new ColumnDefinition
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        },
                        new ColumnDefinition
                        {
                            Width = GridLength.Auto
                        }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition
                        {
                            Height = new GridLength(1, GridUnitType.Star)
                        },
                        new RowDefinition
                        {
                            Height = new GridLength(1, GridUnitType.Star)
                        }
                    }
                };

                var tapArea = new Grid();
                Grid.SetRowSpan(tapArea, 2);
                Grid.SetColumnSpan(tapArea, 3);
                // The tap area spans rows 0–1 and columns 0–2, leaving column 3 to the SMS target
                // so a tap there never also opens the member.
                tapArea.GestureRecognizers.Add(CreateTap("BindingContext.HandleUserTapped"));
                layoutGrid.Children.Add(tapArea);

                var userImage = new UserImage
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0)
                };
                Grid.SetRowSpan(userImage, 2);
                Grid.SetColumn(userImage, 0);
                // The vertical offset comes from the row item, so the avatar can shift without
                // changing the grid.
                userImage.SetBinding(VisualElement.TranslationYProperty, "UserImagePosition");
                userImage.SetBinding(UserImage.UserIdProperty, "Id");
                // Children laid over the tap area take the touch themselves, so each one carries
                // the same open-member command to keep the whole row tappable.
                userImage.GestureRecognizers.Add(CreateTap("BindingContext.HandleUserTapped"));
                layoutGrid.Children.Add(userImage);

                var nameLabel = new Label
                {
                    Style = (Style)FindResource("Subtitle2Regular"),
                    VerticalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 2);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.GestureRecognizers.Add(CreateTap("BindingContext.HandleUserTapped"));
                layoutGrid.Children.Add(nameLabel);

                var birthLabel = new Label
                {
                    Style = (Style)FindResource("CaptionCapitalGray"),
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetRow(birthLabel, 1);
                Grid.SetColumn(birthLabel, 2);
                birthLabel.SetBinding(Label.TextProperty, "DateOfBirthAndAge");
                birthLabel.GestureRecognizers.Add(CreateTap("BindingContext.HandleUserTapped"));
                layoutGrid.Children.Add(birthLabel);

                var smsArea = new Grid
                {
                    Padding = new Thickness(6)
                };
                Grid.SetRowSpan(smsArea, 2);
                Grid.SetColumn(smsArea, 3);
                // The whole padded area takes the tap, giving a larger target than the glyph
                // alone.
                smsArea.GestureRecognizers.Add(CreateTap("BindingContext.OnSMSSelected"));

                var smsIcon = new Label
                {
                    Text = "\uE0CB",
                    TextColor = (Color)FindResource("Green"),
                    FontSize = 24,
                    Style = (Style)FindResource("MaterialIconFont"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The icon hides when the phone value is empty; the SMS area stays in column 3
                // with its padding and its tap, even with no icon shown.
                smsIcon.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Phone", converter: (IValueConverter)FindResource("StringNotEmpty")));
                smsArea.Children.Add(smsIcon);
                layoutGrid.Children.Add(smsArea);

                return layoutGrid;
            }

            private TapGestureRecognizer CreateTap(string commandPath)
            {
                var tap = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // Commands resolve against the page, not the row, so "BindingContext.X" reads the
                // page's view model; the row's own item travels as the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: root));
                // "." binds the whole row item, so the page's handler receives the tapped member
                // rather than a field of it.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                return tap;
            }

            private object FindResource(string key)
            {
                // A key defined on the page wins; otherwise the application dictionary is used,
                // and its indexer throws if the key is missing there too.
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;

                return Application.Current.Resources[key];
            }
        }
        #endregion
    }
}
