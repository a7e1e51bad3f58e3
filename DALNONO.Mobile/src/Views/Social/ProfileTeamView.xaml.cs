/*
 * Builds the team profile page entirely in code: a full-page grid shows either a plain grouped
 * member list or a two-tab control (team and birthdays), switched by the view model's CanAddUser,
 * with a round add button on top. The constructor makes the view model the binding context, gives
 * it the page's Navigation and hands it callbacks that move the tab control. Row templates bind
 * their taps through the page reference to commands on the page's BindingContext and pass the row
 * item as the parameter. Tab changes recolor the headers and ask the view model for the birthday
 * list, and appearing and disappearing are forwarded to the view model.
 */
using System;
using System.Collections.Generic;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.ViewModels.Social;
using DALNONO.Mobile.Views.Controls;
using FFImageLoading.Transformations;
using Xam.Plugin.TabView;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.Social
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Module("myteam")]
    public partial class ProfileTeamView : ContentPage
    {
        /// <summary>
        /// Same instance as BindingContext; the tab handler and the public setters use this field,
        /// while the lifecycle overrides read BindingContext instead.
        /// </summary>
        private ProfileTeamViewModel viewModel;

        /// <summary>
        /// Obtains the view model from Resolver and delegates to the injecting constructor.
        /// </summary>
        public ProfileTeamView() : this(Resolver.Resolve<ProfileTeamViewModel>()) { }

        public ProfileTeamView(ProfileTeamViewModel vm)
        {
            // Must run first, because it creates tabViewControl, teamTab and birthdayTab, which
            // the next lines dereference; moving it later gives null references.
            InitializeComponent();
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetBackgroundColor(this, (Color)App.Current.Resources["Background"]);
            Shell.SetTabBarIsVisible(this, false);
            viewModel = vm;
            this.BindingContext = vm;
            viewModel.Navigation = this.Navigation;
            // The team tab keeps the control's Petrol header color, so only the birthday header is
            // greyed to mark the team tab as the active one at start.
            this.birthdayTab.HeaderTextColor = (Color)Application.Current.Resources["Graynew"];
            this.tabViewControl.PositionChanged += TabViewControl_PositionChanged;
            // Gives the view model a way to jump back to the team tab (index 0) without animation,
            // with no reference to the control itself.
            viewModel.MoveToTeamTab = () =>
            {
                this.tabViewControl.SetPosition(0, false);
            };
        }

        /// <summary>
        /// Index 1 is the birthday tab because it was the second item added to ItemSource. Every
        /// other index is treated as the team tab.
        /// </summary>
        private void TabViewControl_PositionChanged(object sender, Xam.Plugin.TabView.PositionChangedEventArgs e)
        {
            if(e.NewPosition == 1)
            {
                // Runs on every switch to the birthday tab, not only the first, so the view model
                // is asked for the list each time.
                viewModel.ShowUserBirthdayList();
                birthdayTab.HeaderTextColor = (Color)Application.Current.Resources["Petrol"];
                teamTab.HeaderTextColor = (Color)Application.Current.Resources["Graynew"];
            }
            else
            {
                this.birthdayTab.HeaderTextColor = (Color)Application.Current.Resources["Graynew"];
                this.teamTab.HeaderTextColor = (Color)Application.Current.Resources["Petrol"];
            }
        }

        /// <summary>
        /// Casting BindingContext throws InvalidCastException if it was replaced by something that
        /// is not a ViewModelBase. The view model is notified before the base handler runs.
        /// </summary>
        protected override void OnAppearing()
        {
            ((DALNONO.Mobile.ViewModels.ViewModelBase)BindingContext).Appearing();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            ((DALNONO.Mobile.ViewModels.ViewModelBase)BindingContext).Disappearing();
            base.OnDisappearing();
        }

        /// <summary>
        /// Also feeds the header, whose UserNameLabel binds to UserId.
        /// </summary>
        public void SetUserId(string id)
        {
            viewModel.UserId = id;
        }

        /// <summary>
        /// Does not switch tabs now; it stores a one-shot callback for the view model to run later.
        /// The callback clears itself after moving to index 1, so a second run is a no-op unless
        /// this method is called again.
        /// </summary>
        public void ShowUserBirthdayList()
        {
            viewModel.ShowUserBirthdayFromNotification = () =>
            {
                this.tabViewControl.SetPosition(1, false);
                viewModel.ShowUserBirthdayFromNotification = null;
            };
        }

        /// <summary>
        /// Points at the page; row taps use it as their binding source, because inside an item
        /// template the BindingContext is the row item and not the view model.
        /// </summary>
        private ProfileTeamView root;
        private TabViewControl tabViewControl;
        private TabItem teamTab;
        private TabItem birthdayTab;

        /// <summary>
        /// Builds a 3x3 layout: a star cell plus fixed 56 and 20 rows and columns, so the 56x56 add
        /// button sits in row 1, column 1, 20 units from the bottom and right edges. The member
        /// grid and the admin grid both span all cells; CanAddUser and its inverted form make
        /// exactly one of them visible. Both team lists bind the same IdStoreUserGroups and
        /// CurrentState. The add button is added last so it draws above both lists. The Resources
        /// dictionary is set first so that the Resources lookups for templates succeed.
        /// </summary>
        private void InitializeComponent()
        {
            root = this;

            Resources = new ResourceDictionary
            {
                { "ModuleItem", new DataTemplate(CreateModuleItem) },
                { "BirthdayModuleItem", new DataTemplate(CreateBirthdayModuleItem) }
            };

            BackgroundColor = Color.White;
            IconImageSource = "team.png";
            Title = "My team";

            var layoutGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = 56 },
                    new RowDefinition { Height = 20 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 56 },
                    new ColumnDefinition { Width = 20 }
                }
            };

            // Plain team list for users who may not add members
            var memberGrid = new Grid { BackgroundColor = Color.White };
            Grid.SetRowSpan(memberGrid, 3);
            Grid.SetColumnSpan(memberGrid, 3);
            memberGrid.SetBinding(IsVisibleProperty, new Binding("CanAddUser", converter: FindAppResource<IValueConverter>("BoolInvertConverter")));

            var memberStateLayout = new StackLayout();
            memberStateLayout.SetBinding(StateLayout.CurrentStateProperty, "CurrentState");
            ((ICollection<StateView>)memberStateLayout.GetValue(StateLayout.StateViewsProperty)).Add(new StateView
            {
                StateKey = LayoutState.Loading,
                RepeatCount = 6,
                Template = new DataTemplate(CreateLoadingItem)
            });
            memberGrid.Children.Add(memberStateLayout);

            var memberCollection = new CollectionView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = (DataTemplate)Resources["ModuleItem"],
                IsGrouped = true,
                Header = CreateUserHeader(),
                GroupHeaderTemplate = new DataTemplate(CreateGroupHeader),
                Footer = new StackLayout { HeightRequest = 100 }
            };
            memberCollection.SetBinding(IsVisibleProperty, "IsVisibleStateViewsContent");
            memberCollection.SetBinding(ItemsView.ItemsSourceProperty, "IdStoreUserGroups");
            memberGrid.Children.Add(memberCollection);

            layoutGrid.Children.Add(memberGrid);

            // Tabbed view with team and birthdays for users who may add members
            var adminGrid = new Grid { BackgroundColor = Color.White };
            Grid.SetRowSpan(adminGrid, 3);
            Grid.SetColumnSpan(adminGrid, 3);
            adminGrid.SetBinding(IsVisibleProperty, "CanAddUser");

            tabViewControl = new TabViewControl
            {
                HeaderBackgroundColor = Color.FromRgb(250, 250, 250),
                HeaderTabTextColor = FindAppResource<Color>("Petrol"),
                HeaderSelectionUnderlineColor = FindAppResource<Color>("Petrol")
            };
            tabViewControl.SetValue(TabViewControl.HeaderTabTextFontSizeProperty, 20d);
            tabViewControl.SetValue(TabViewControl.HeaderSelectionUnderlineThicknessProperty, 2d);

            var teamContent = new StackLayout();

            var teamStateLayout = new StackLayout();
            teamStateLayout.SetBinding(StateLayout.CurrentStateProperty, "CurrentState");
            ((ICollection<StateView>)teamStateLayout.GetValue(StateLayout.StateViewsProperty)).Add(new StateView
            {
                StateKey = LayoutState.Loading,
                RepeatCount = 6,
                Template = new DataTemplate(CreateTabLoadingItem)
            });
            teamContent.Children.Add(teamStateLayout);

            var teamCollection = new CollectionView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = (DataTemplate)Resources["ModuleItem"],
                IsGrouped = true,
                Header = CreateUserHeader(),
                GroupHeaderTemplate = new DataTemplate(CreateTabGroupHeader),
                Footer = new StackLayout { HeightRequest = 100 }
            };
            teamCollection.SetBinding(IsVisibleProperty, "IsVisibleStateViewsContent");
            teamCollection.SetBinding(ItemsView.ItemsSourceProperty, "IdStoreUserGroups");
            teamContent.Children.Add(teamCollection);

            teamTab = new TabItem
            {
                HeaderText = "TEAM",
                Content = teamContent
            };
            tabViewControl.ItemSource.Add(teamTab);

            var birthdayCollection = new CollectionView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = (DataTemplate)Resources["BirthdayModuleItem"],
                IsGrouped = true,
                GroupHeaderTemplate = new DataTemplate(CreateBirthdayGroupHeader),
                Footer = new StackLayout { HeightRequest = 100 }
            };
            birthdayCollection.SetBinding(IsVisibleProperty, "UserBirthdayListViewIsIsVisible");
            birthdayCollection.SetBinding(ItemsView.ItemsSourceProperty, "UserBirthdayGroups");

            birthdayTab = new TabItem
            {
                HeaderText = "BIRTHDAYS",
                Content = birthdayCollection
            };
            tabViewControl.ItemSource.Add(birthdayTab);

            adminGrid.Children.Add(tabViewControl);
            layoutGrid.Children.Add(adminGrid);

            // Round add button
            var addFrame = new Frame
            {
                CornerRadius = 28,
                HeightRequest = 56,
                WidthRequest = 56,
                BorderColor = Color.Transparent,
                Padding = new Thickness(0),
                HasShadow = true,
                Margin = new Thickness(0),
                BackgroundColor = FindAppResource<Color>("Green"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(addFrame, 1);
            Grid.SetColumn(addFrame, 1);
            addFrame.SetBinding(IsVisibleProperty, "CanAddUser");

            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddToTeamCommand");
            addFrame.GestureRecognizers.Add(addTap);

            var addLabel = new Label
            {
                FontSize = 28,
                Text = "\uE145",
                Style = FindAppResource<Style>("MaterialIconFont"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(addLabel, 0);
            addFrame.Content = new Grid { Children = { addLabel } };

            layoutGrid.Children.Add(addFrame);

            Content = layoutGrid;
        }

        /// <summary>
        /// Creates a fresh header on each call because a view can have only one parent; both team
        /// lists get their own copy. Its bindings resolve against the view model inherited from the
        /// page.
        /// </summary>
        private static View CreateUserHeader()
        {
            // The default image stands in while loading and on failure; CacheDuration keeps a
            // downloaded photo for 3600 days.
            var userImage = new FFImageLoading.Forms.CachedImage
            {
                LoadingPlaceholder = "defaultuserimage.png",
                ErrorPlaceholder = "defaultuserimage.png",
                WidthRequest = 90,
                HeightRequest = 90,
                CacheDuration = TimeSpan.FromDays(3600),
                FadeAnimationEnabled = true,
                FadeAnimationDuration = 300,
                DownsampleToViewSize = true,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Aspect = Aspect.AspectFill
            };
            userImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "UserImage");
            // With a 90x90 AspectFill image, the circle crop yields a round avatar.
            userImage.Transformations.Add(new CircleTransformation());

            var userName = new UserNameLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                Style = FindAppResource<Style>("H6SemiBold")
            };
            // Bound to the user id rather than to a name text; what appears depends on
            // UserNameLabel.
            userName.SetBinding(UserNameLabel.UserIdProperty, "UserId");

            var userTitle = new Label
            {
                Style = FindAppResource<Style>("CaptionCapitalGray"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            userTitle.SetBinding(Label.TextProperty, "UserTitle");

            var userInfo = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = { userImage, userName, userTitle }
            };

            return new StackLayout
            {
                HeightRequest = 200,
                Children = { userInfo }
            };
        }

        /// <summary>
        /// Plain indexer plus cast: a missing key throws KeyNotFoundException and a wrong type
        /// throws InvalidCastException. The page's own Resources are not consulted.
        /// </summary>
        private static T FindAppResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Columns are avatar (Auto), a 7-unit gap, the text (Star) and three Auto icon columns;
        /// the two star rows split the 62-unit height into 31 for the name and 31 for the title.
        /// </summary>
        private View CreateModuleItem()
        {
            // The team-member row: avatar, name and title open the member; call, SMS and mail
            // icons, or "more" for a hand-added member.
            var grid = new Grid
            {
                Padding = new Thickness(20, 0, 15, 0),
                HeightRequest = 62,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = 7 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            // Spans the avatar, gap and text columns so that taps in the gaps also open the
            // member. Added first, it lies beneath the later children, which carry the same tap
            // themselves.
            var tapArea = new Grid();
            Grid.SetRowSpan(tapArea, 2);
            Grid.SetColumnSpan(tapArea, 3);
            tapArea.GestureRecognizers.Add(CreateRowTap("HandleUserTapped"));
            grid.Children.Add(tapArea);

            var userImage = new UserImage { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Margin = new Thickness(0) };
            Grid.SetRowSpan(userImage, 2);
            // Shifts the avatar vertically by the item's UserImagePosition.
            userImage.SetBinding(VisualElement.TranslationYProperty, "UserImagePosition");
            userImage.SetBinding(UserImage.UserIdProperty, "Id");
            userImage.GestureRecognizers.Add(CreateRowTap("HandleUserTapped"));
            grid.Children.Add(userImage);

            var nameLabel = new Label { Style = FindAppResource<Style>("Subtitle2Regular"), VerticalTextAlignment = TextAlignment.End, HorizontalOptions = LayoutOptions.Start };
            Grid.SetColumn(nameLabel, 2);
            nameLabel.SetBinding(Label.TextProperty, "Name");
            nameLabel.GestureRecognizers.Add(CreateRowTap("HandleUserTapped"));
            grid.Children.Add(nameLabel);

            var titleLabel = new Label { Style = FindAppResource<Style>("CaptionCapitalGray"), VerticalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.TailTruncation, HorizontalOptions = LayoutOptions.StartAndExpand };
            Grid.SetRow(titleLabel, 1);
            Grid.SetColumn(titleLabel, 2);
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleLabel.GestureRecognizers.Add(CreateRowTap("HandleUserTapped"));
            grid.Children.Add(titleLabel);

            // Call and SMS icons appear only when Phone is non-empty. Mail and more share column 5
            // with opposite IsDashed visibility, so one occupies it: for example, IsDashed true
            // shows more and hides mail.
            grid.Children.Add(CreateIconCell(3, "OnCallSelected", "\uE0B0", "Phone", null));
            grid.Children.Add(CreateIconCell(4, "OnSMSSelected", "\uE0CB", "Phone", null));
            grid.Children.Add(CreateIconCell(5, "OnEmailSelected", "\uE0BE", "Email", FindAppResource<IValueConverter>("BoolInvertConverter")));
            grid.Children.Add(CreateIconCell(5, "OnMoreSelected", "\uE5D4", "Email", null));
            return grid;
        }

        /// <summary>
        /// A padded icon cell spanning both rows; the mail and more cells share column 5 and are
        /// shown by IsDashed (inverted for mail).
        /// </summary>
        private View CreateIconCell(int column, string command, string glyph, string iconVisiblePath, IValueConverter dashedConverter)
        {
            var cell = new Grid { Padding = new Thickness(6) };
            Grid.SetRowSpan(cell, 2);
            Grid.SetColumn(cell, column);
            // Columns 3 and 4 skip this binding, so their converter argument is ignored; a null
            // converter for column 5 shows the cell when IsDashed is true.
            if (column == 5)
            {
                cell.SetBinding(IsVisibleProperty, new Binding("IsDashed", converter: dashedConverter));
            }
            cell.GestureRecognizers.Add(CreateRowTap(command));
            var icon = new Label
            {
                Text = glyph,
                TextColor = FindAppResource<Color>("Green"),
                FontSize = 24,
                Style = FindAppResource<Style>("MaterialIconFont"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Hiding only the icon leaves the padded cell and its tap in place, so an Auto column
            // shrinks to the 12 units of padding but still forwards taps.
            icon.SetBinding(IsVisibleProperty, new Binding(iconVisiblePath, converter: FindAppResource<IValueConverter>("StringNotEmpty")));
            cell.Children.Add(icon);
            return cell;
        }

        /// <summary>
        /// A tap running the page view model's command with the row item as parameter.
        /// </summary>
        private TapGestureRecognizer CreateRowTap(string command)
        {
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // With root as the source, a path such as "BindingContext.OnCallSelected" reaches the
            // page view model's command. Root is assigned at the top of InitializeComponent,
            // before any template runs. The parameter "." is the row item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext." + command, source: root));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            return tap;
        }

        /// <summary>
        /// Each birthday row gets a new template object that holds the page for its command
        /// bindings.
        /// </summary>
        private object CreateBirthdayModuleItem()
        {
            return new TeamMemberTemplate(this).LoadDataTemplate();
        }

        /// <summary>
        /// The two loading factories build identical skeletons; the member list uses this one and
        /// the team tab uses the next.
        /// </summary>
        private View CreateLoadingItem()
        {
            return PersonSkeleton.Create();
        }

        private View CreateTabLoadingItem()
        {
            return PersonSkeleton.Create();
        }

        /// <summary>
        /// All three group header factories produce the same caption bound to the group's Name.
        /// </summary>
        private View CreateGroupHeader()
        {
            return CreateNameCaption();
        }

        private View CreateTabGroupHeader()
        {
            return CreateNameCaption();
        }

        private View CreateBirthdayGroupHeader()
        {
            return CreateNameCaption();
        }

        #region Templates

        /// <summary>
        /// Builds the birthday row: like the team row, but with four columns, the birth date and
        /// age in place of the title, and only an SMS action.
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
                // Unlike CreateRowTap, callers here pass the full path including
                // "BindingContext.".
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
                userImage.SetBinding(VisualElement.TranslationYProperty, "UserImagePosition");
                userImage.SetBinding(UserImage.UserIdProperty, "Id");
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
                // Shows the item's DateOfBirthAndAge text under the name.
                birthLabel.SetBinding(Label.TextProperty, "DateOfBirthAndAge");
                birthLabel.GestureRecognizers.Add(CreateTap("BindingContext.HandleUserTapped"));
                layoutGrid.Children.Add(birthLabel);

                var smsArea = new Grid
                {
                    Padding = new Thickness(6)
                };
                Grid.SetRowSpan(smsArea, 2);
                Grid.SetColumn(smsArea, 3);
                // The SMS command fires on a tap even when the icon is hidden for an empty Phone.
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
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: root));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                return tap;
            }

            /// <summary>
            /// Checks the page dictionary first, which holds only the two templates set in
            /// InitializeComponent, so styles, colors and converters fall through to the
            /// application. A key missing from both throws KeyNotFoundException.
            /// </summary>
            private object FindResource(string key)
            {
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;

                return Application.Current.Resources[key];
            }
        }
        #endregion

        /// <summary>
        /// Opaque light grey shared by every skeleton block.
        /// </summary>
        private static readonly Color SkeletonColor = new Color(0.8, 0.8, 0.8, 1);

        private class PersonSkeleton
        {
            internal static View Create()
            {
                // A 65-unit avatar column, a 2-unit gap, a star column for the text bars and a
                // 40-unit right margin; two 30-unit rows.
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
                // A radius of 32.5, half the 65-unit column width, rounds the avatar placeholder.
                avatar.SetValue(BoxView.CornerRadiusProperty, new CornerRadius(32.5));
                Grid.SetRowSpan(avatar, 2);
                Grid.SetColumn(avatar, 0);
                avatar.BackgroundColor = SkeletonColor;
                grid.Children.Add(avatar);

                var firstLine = new SkeletonView();
                firstLine.SetValue(BoxView.CornerRadiusProperty, new CornerRadius(6));
                Grid.SetRow(firstLine, 0);
                Grid.SetColumn(firstLine, 2);
                // The 4-unit margin insets each bar so that the two lines do not touch.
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

        /// <summary>
        /// Binds to the Name of the group being headed. If FindStyle finds nothing, the label keeps
        /// its default look.
        /// </summary>
        private View CreateNameCaption()
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, "Name");
            label.Style = FindStyle("CaptionCapitalPetrol");
            label.Padding = new Thickness(20, 5, 15, 5);
            return label;
        }

        /// <summary>
        /// Lenient lookup: page resources first, then the application's, with a null check on
        /// Application.Current; a missing key or a non-Style value yields null instead of throwing,
        /// unlike FindAppResource.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;

            return null;
        }
    }
}
