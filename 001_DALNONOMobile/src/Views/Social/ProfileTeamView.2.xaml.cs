using DALNONO.Mobile.ViewModels.Social;
using DALNONO.Mobile.Views.Modal;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xam.Plugin.TabView;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.Helpers;
using DALNONO.Mobile.GenericConstants;
using DALNONO.Mobile.GlobalListSingleton;

namespace DALNONO.Mobile.Views.Social
{
    [Module("myteam")]
    public partial class ProfileTeamView : ContentPage
    {
        /// <summary>
        /// Refers to the page itself; set once at the start of InitializeComponent.
        /// </summary>
        private ProfileTeamView root;
        private TabViewControl tabViewControl;
        private TabItem teamTab;
        private TabItem birthdayTab;

        /// <summary>
        /// Builds the whole page in code, so the view model must expose every bound name used here.
        /// </summary>
        public ProfileTeamView()
        {
            InitializeComponent();
        }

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
        /// Builds a new header on every call, so the plain list and the team tab never share one
        /// view instance.
        /// </summary>
        private static View CreateUserHeader()
        {
            var userImage = new CachedImage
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
            userImage.SetBinding(CachedImage.SourceProperty, "UserImage");
            // The circle crop is applied after loading, so the 90x90 AspectFill image fills the
            // square before being cut round.
            userImage.Transformations.Add(new CircleTransformation());

            var userName = new UserNameLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                Style = FindAppResource<Style>("H6SemiBold")
            };
            // The label takes the user id and is left to produce the name text itself.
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

        private static T FindAppResource<T>(string key)
        {
            // Throws KeyNotFoundException if the key is missing from the application resources,
            // and InvalidCastException if the stored value is not a T; both happen while the page
            // is being built.
            return (T)Application.Current.Resources[key];
        }
    }
}
