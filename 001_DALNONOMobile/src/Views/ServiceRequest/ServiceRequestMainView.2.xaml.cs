using DALNONO.Mobile.Core.DAO.ServiceRequest;
using DALNONO.Mobile.Views.Controls;
using DALNONO.Mobile.Views.Controls.ContentViews.TabContent;
using DALNONO.Mobile.Views.ServiceRequests;
using Xam.Plugin.TabView;
using Xamarin.Forms;
using Xct = Xamarin.CommunityToolkit.UI.Views;

namespace DALNONO.Mobile.Views.ServiceRequest
{
    [Module("fault-report")]
    public partial class ServiceRequestMainView : ContentPage
    {
        public ServiceRequestMainView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws if the key is missing from the application resources.
        /// </summary>
        private static object FindAppResource(string key)
        {
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Both tabs bind the same RefreshCommand, IsRefreshing, CurrentState and LoadMoreCommand,
        /// so refreshing or loading either tab drives both lists.
        /// </summary>
        private void InitializeComponent()
        {
            root = this;

            var moduleItem = new DataTemplate(new ModuleItemTemplateLoader { root = this }.LoadDataTemplate);
            Resources = new ResourceDictionary();
            Resources.Add("ModuleItem", moduleItem);

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.NavigationPage.HideNavigationBarSeparatorProperty, true);
            IconImageSource = "build24px.png";
            Title = "Service Requset";

            var floatingButton = new CustomFloatingActionButton();
            floatingButton.SetBinding(CustomFloatingActionButton.FillOutFormCommandProperty, "FillOutForm");
            floatingButton.SetBinding(CustomFloatingActionButton.ScanQRCodeCommandProperty, "QR");
            floatingButton.SetBinding(CustomFloatingActionButton.CallUsCommandProperty, "Call");
            floatingButton.SetBinding(CustomFloatingActionButton.ShowQRBtnProperty, "ShowQrCode");

            var mainGrid = new Grid();

            tabViewControl = new TabViewControl
            {
                HeaderBackgroundColor = Color.FromHex("#FAFAFA"),
                HeaderTabTextColor = Color.Black,
                HeaderSelectionUnderlineColor = (Color)FindAppResource("Petrol"),
                HeaderTabTextFontSize = 20,
                HeaderSelectionUnderlineThickness = 2
            };
            tabViewControl.SetBinding(IsVisibleProperty, "IsErrands");

            // Open tab
            openTab = new TabItem { HeaderText = "OPEN" };

            var openGrid = new Grid { RowSpacing = 0, BackgroundColor = Color.White };
            openGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(4) });
            openGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var openEmptyGrid = new Grid();
            Grid.SetRow(openEmptyGrid, 1);
            openEmptyGrid.SetBinding(IsVisibleProperty, "NoOpneServiceIsVisible");
            openEmptyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            openEmptyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var openEmptyImage = new Image
            {
                Margin = new Thickness(70, 45, 70, 45),
                Source = "emptyService.png"
            };
            Grid.SetRow(openEmptyImage, 0);
            openEmptyGrid.Children.Add(openEmptyImage);

            var openEmptyText = new StackLayout();
            Grid.SetRow(openEmptyText, 1);
            openEmptyText.Children.Add(new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "We're here to help",
                Style = (Style)FindAppResource("H6SemiBold"),
                TextColor = (Color)FindAppResource("BlackHighEmphasis")
            });
            openEmptyText.Children.Add(new Label
            {
                Margin = new Thickness(0, 14, 0, 0),
                Text = "Tap below to get in touch",
                Style = (Style)FindAppResource("Body1Regular"),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindAppResource("BlackMediumEmphasis")
            });
            openEmptyGrid.Children.Add(openEmptyText);
            openGrid.Children.Add(openEmptyGrid);

            var openListStack = new StackLayout();
            Grid.SetRowSpan(openListStack, 2);

            var openStateStack = new StackLayout();
            openStateStack.SetBinding(Xct.StateLayout.CurrentStateProperty, "CurrentState");
            Xct.StateLayout.GetStateViews(openStateStack).Add(new Xct.StateView
            {
                StateKey = Xct.LayoutState.Loading,
                RepeatCount = 6,
                Template = new DataTemplate(new OpenLoadingTemplateLoader { root = this }.LoadDataTemplate)
            });
            openListStack.Children.Add(openStateStack);

            listViewOpne = new ListView
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 2, 0, 0),
                SeparatorColor = Color.Transparent,
                HasUnevenRows = true
            };
            listViewOpne.SetBinding(IsVisibleProperty, new Binding("NoOpneServiceIsVisible", converter: (IValueConverter)FindAppResource("BoolInvertConverter")));
            listViewOpne.SetBinding(ListView.ItemsSourceProperty, "OpenServiceRequestList");
            listViewOpne.ItemTemplate = moduleItem;
            listViewOpne.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            listViewOpne.IsPullToRefreshEnabled = true;
            listViewOpne.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");

            var openFooter = new StackLayout();
            openFooter.SetBinding(IsVisibleProperty, "IsMoreOpenItems");
            var openLoadMoreButton = new Button
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Text = "Load more"
            };
            openLoadMoreButton.SetBinding(Button.CommandProperty, "LoadMoreCommand");
            openFooter.Children.Add(openLoadMoreButton);
            listViewOpne.Footer = openFooter;

            openListStack.Children.Add(listViewOpne);
            openGrid.Children.Add(openListStack);

            var openShadowStack = new StackLayout();
            Grid.SetRow(openShadowStack, 0);
            openShadowStack.Children.Add(new GradientView
            {
                StartColor = "#dedede",
                HeightRequest = 6,
                EndColor = "#00FFFFFF",
                Horizontal = false
            });
            openGrid.Children.Add(openShadowStack);

            openTab.Content = openGrid;
            tabViewControl.ItemSource.Add(openTab);

            // Closed tab
            closedTab = new TabItem { HeaderText = "CLOSED" };

            var closedGrid = new Grid { RowSpacing = 0, BackgroundColor = Color.White };
            closedGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6) });
            closedGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var closedShadowTopStack = new StackLayout();
            Grid.SetRow(closedShadowTopStack, 0);
            closedShadowTopStack.Children.Add(new GradientView
            {
                StartColor = "#dedede",
                HeightRequest = 4,
                EndColor = "#FFFFFF",
                Horizontal = false
            });
            closedGrid.Children.Add(closedShadowTopStack);

            var closedEmptyGrid = new Grid();
            Grid.SetRow(closedEmptyGrid, 1);
            closedEmptyGrid.SetBinding(IsVisibleProperty, "NoClosedServiceIsVisible");
            closedEmptyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            closedEmptyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var closedEmptyImage = new Image
            {
                Margin = new Thickness(70, 45, 70, 45),
                Source = "emptyClosedService.png"
            };
            Grid.SetRow(closedEmptyImage, 0);
            closedEmptyGrid.Children.Add(closedEmptyImage);

            var closedEmptyText = new StackLayout { HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(closedEmptyText, 1);

            var closedEmptyTitle = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Nothing yet to see here",
                Style = (Style)FindAppResource("H6SemiBold"),
                TextColor = (Color)FindAppResource("BlackHighEmphasis")
            };
            Grid.SetRow(closedEmptyTitle, 1);
            closedEmptyText.Children.Add(closedEmptyTitle);

            var closedEmptyBody = new Label
            {
                Margin = new Thickness(33, 20, 33, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                Text = "Service requests that have been closed will be shown here",
                Style = (Style)FindAppResource("Body1Regular"),
                TextColor = (Color)FindAppResource("BlackMediumEmphasis")
            };
            Grid.SetRow(closedEmptyBody, 2);
            closedEmptyText.Children.Add(closedEmptyBody);

            closedEmptyGrid.Children.Add(closedEmptyText);
            closedGrid.Children.Add(closedEmptyGrid);

            var closedListStack = new StackLayout();
            Grid.SetRowSpan(closedListStack, 2);

            var closedStateStack = new StackLayout();
            closedStateStack.SetBinding(Xct.StateLayout.CurrentStateProperty, "CurrentState");
            Xct.StateLayout.GetStateViews(closedStateStack).Add(new Xct.StateView
            {
                StateKey = Xct.LayoutState.Loading,
                RepeatCount = 6,
                Template = new DataTemplate(new ClosedLoadingTemplateLoader { root = this }.LoadDataTemplate)
            });
            closedListStack.Children.Add(closedStateStack);

            listViewClosed = new ListView
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 2, 0, 0),
                HasUnevenRows = true,
                SeparatorColor = Color.Transparent
            };
            listViewClosed.SetBinding(IsVisibleProperty, new Binding("NoClosedServiceIsVisible", converter: (IValueConverter)FindAppResource("BoolInvertConverter")));
            listViewClosed.SetBinding(ListView.ItemsSourceProperty, "CloseServiceRequestList");
            listViewClosed.ItemTemplate = moduleItem;
            listViewClosed.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            listViewClosed.IsPullToRefreshEnabled = true;
            listViewClosed.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");

            var closedFooter = new StackLayout();
            closedFooter.SetBinding(IsVisibleProperty, "IsMoreCloseItems");
            var closedLoadMoreButton = new Button
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Text = "Load more"
            };
            closedLoadMoreButton.SetBinding(Button.CommandProperty, "LoadMoreCommand");
            closedFooter.Children.Add(closedLoadMoreButton);
            listViewClosed.Footer = closedFooter;

            closedListStack.Children.Add(listViewClosed);
            closedGrid.Children.Add(closedListStack);

            var closedShadowStack = new StackLayout();
            Grid.SetRow(closedShadowStack, 0);
            closedShadowStack.Children.Add(new GradientView
            {
                StartColor = "#dedede",
                HeightRequest = 6,
                EndColor = "#00FFFFFF",
                Horizontal = false
            });
            closedGrid.Children.Add(closedShadowStack);

            closedTab.Content = closedGrid;
            tabViewControl.ItemSource.Add(closedTab);

            mainGrid.Children.Add(tabViewControl);

            // Shown when service requests are not available
            var noServiceGrid = new Grid();
            noServiceGrid.SetBinding(IsVisibleProperty, new Binding("IsErrands", converter: (IValueConverter)FindAppResource("BoolInvertConverter")));
            noServiceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            noServiceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var noServiceImage = new Image
            {
                Margin = new Thickness(70, 45, 70, 45),
                Source = "noServiceReqouset.png"
            };
            Grid.SetRow(noServiceImage, 0);
            noServiceGrid.Children.Add(noServiceImage);

            var noServiceText = new StackLayout { HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(noServiceText, 1);

            var noServiceTitle = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "We're here to help ",
                Style = (Style)FindAppResource("H6SemiBold"),
                TextColor = (Color)FindAppResource("BlackHighEmphasis")
            };
            Grid.SetRow(noServiceTitle, 1);
            noServiceText.Children.Add(noServiceTitle);

            var noServiceBody = new Label
            {
                Margin = new Thickness(41, 20, 41, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                Text = "Tap below to get in touch ",
                Style = (Style)FindAppResource("Body1Regular"),
                TextColor = (Color)FindAppResource("BlackMediumEmphasis")
            };
            Grid.SetRow(noServiceBody, 2);
            noServiceText.Children.Add(noServiceBody);

            noServiceGrid.Children.Add(noServiceText);
            mainGrid.Children.Add(noServiceGrid);

            floatingButton.Content = mainGrid;
            Content = floatingButton;
        }
    }
}
