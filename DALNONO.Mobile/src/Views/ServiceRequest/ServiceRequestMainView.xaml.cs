/*
 * Builds the service request page in code: a tab view with an OPEN and a CLOSED tab, each holding
 * an empty-state grid, a loading placeholder state view and a pull-to-refresh list with a "Load
 * more" footer. All of these are bound by property name to the view model. A separate grid, bound
 * to the inverse of IsErrands, replaces the tab view when IsErrands is false. The constructor runs
 * InitializeComponent first, because that call creates every view field the constructor then wires
 * up. List rows come from LoadDataTemplate, and placeholder rows from two skeleton builders; small
 * loader classes hold a reference to the page so these instance methods can serve as template
 * factories.
 */
using DALNONO.Mobile.ViewModels.ServiceRequest;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.Views.Controls;
using Xam.Plugin.TabView;
using Xamarin.Forms;
using Xct = Xamarin.CommunityToolkit.UI.Views;

namespace DALNONO.Mobile.Views.ServiceRequest
{
    [ModuleAttribute("fault-report")]
    public partial class ServiceRequestMainView : ContentPage
    {
        /// <summary>
        /// Set to this in InitializeComponent and used as the binding source in LoadDataTemplate,
        /// so every row reads its tap command from the page's BindingContext.
        /// </summary>
        private ServiceRequestMainView root;
        /// <summary>
        /// These view fields are null until InitializeComponent assigns them, so no code may touch
        /// them before that call.
        /// </summary>
        private TabViewControl tabViewControl;
        private TabItem openTab;
        private TabItem closedTab;
        private ListView listViewOpne;
        private ListView listViewClosed;

	    /// <summary>
	    /// Parameterless constructor for XAML or navigation that cannot pass arguments; it takes
	    /// the view model from Resolver and hands it to the main constructor.
	    /// </summary>
	    public ServiceRequestMainView () : this (Resolver.Resolve<ServiceRequestMainViewModel>())        
	    {
	    }

        /// <summary>
        /// Order matters: the views are built first, then BindingContext is set so the name-based
        /// bindings resolve against vm, then the handlers are attached to the views that now exist.
        /// </summary>
        public ServiceRequestMainView(ServiceRequestMainViewModel vm)
        {
            // Must come first, since closedTab, both list views and tabViewControl are
            // dereferenced below.
            InitializeComponent();
            BindingContext = vm;
            // Gives the view model this page's Navigation object.
            vm.Navigation = Navigation;
            // Closed tab starts gray so the open tab reads as active before any PositionChanged
            // event fires.
            closedTab.HeaderTextColor = (Color)Application.Current.Resources["Graynew"];
            // This handler only clears the highlight. The row's command runs through the tap
            // gesture recognizer that LoadDataTemplate attaches to each row grid.
            listViewClosed.ItemTapped += (sender, e) =>
            {
                // Setting SelectedItem to null can raise ItemTapped with a null item; this guard
                // skips that case.
                if (e.Item == null)
                    return;
                ((ListView)sender).SelectedItem = null;
            };
            // Same clear-selection handler for the open list.
            listViewOpne.ItemTapped += (sender, e) =>
            {
                if (e.Item == null)
                    return;
                ((ListView)sender).SelectedItem = null;
            };
            tabViewControl.PositionChanged += TabViewControl_PositionChanged;
        }

        /// <summary>
        /// Example: moving to position 1 turns CLOSED black and OPEN "Graynew". Moving back to 0
        /// swaps the two colors.
        /// </summary>
        private void TabViewControl_PositionChanged(object sender, Xam.Plugin.TabView.PositionChangedEventArgs e)
        {
            // Position 1 is the closed tab; every other position is treated as the open tab.
            if (e.NewPosition == 1)
            {
                closedTab.HeaderTextColor = Color.Black;
                openTab.HeaderTextColor = (Color)Application.Current.Resources["Graynew"];
            }
            else
            {
                closedTab.HeaderTextColor = (Color)Application.Current.Resources["Graynew"];
                openTab.HeaderTextColor = Color.Black;
            }
        }

        private void TabViewControl_PositionChanging(object sender, PositionChangingEventArgs e)
        {

        }

        /// <summary>
        /// The view model is notified before the base page runs its own appearing handling.
        /// </summary>
        protected override void OnAppearing()
        {
            ((ViewModels.ViewModelBase)BindingContext).Appearing();
            base.OnAppearing();
        }

        /// <summary>
        /// Mirrors OnAppearing, with the view model told first. A BindingContext that is not a
        /// ViewModelBase makes the cast throw.
        /// </summary>
        protected override void OnDisappearing()
        {
            ((ViewModels.ViewModelBase)BindingContext).Disappearing();
            base.OnDisappearing();
        }


        /// <summary>
        /// Throws if the key is missing from the application resources.
        /// </summary>
        private static object FindAppResource(string key)
        {
            // Callers cast the result to Style, Color or IValueConverter, so an entry of the wrong
            // type throws at the cast.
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

        // Placeholder row shown while the service requests are loading.
        private DataTemplate CreateSkeletonItemTemplate()
        {
            // The factory runs once for every placeholder row, so each row gets its own grid and
            // views.
            return new DataTemplate(() =>
            {
                // Same opaque grey as the static SkeletonColor field, but built anew on each
                // factory call.
                var skeletonColor = new Color(0.8, 0.8, 0.8, 1);

                // Only the left and top are padded. The star column runs to the right edge.
                var grid = new Grid
                {
                    Padding = new Thickness(20, 20, 0, 0)
                };
                // Row heights 12, 20, 16 and 1 match marker, title bar, detail bar and divider in
                // that order.
                grid.RowDefinitions.Add(new RowDefinition { Height = 12 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 20 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 16 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 1 });
                // Three fixed columns, 149, 40 and 50 wide, then a star column for the remaining
                // width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 149 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // Requests 20 units of height but sits in the 12-unit row 0, column 0.
                var marker = new SkeletonView
                {
                    CornerRadius = 3,
                    HeightRequest = 20,
                    BackgroundColor = skeletonColor,
                    WidthRequest = 10
                };
                Grid.SetRow(marker, 0);
                Grid.SetColumn(marker, 0);
                grid.Children.Add(marker);

                // Spans columns 0 to 2, which gives a region of 149 + 40 + 50 = 239 units.
                var titleBar = new SkeletonView
                {
                    CornerRadius = 3,
                    HeightRequest = 20,
                    BackgroundColor = skeletonColor,
                    WidthRequest = 200
                };
                Grid.SetRow(titleBar, 1);
                Grid.SetColumnSpan(titleBar, 3);
                grid.Children.Add(titleBar);

                // Spans columns 0 and 1, a region of 149 + 40 = 189 units, in the 16-unit row.
                var detailBar = new SkeletonView
                {
                    CornerRadius = 3,
                    HeightRequest = 20,
                    BackgroundColor = skeletonColor,
                    WidthRequest = 20
                };
                Grid.SetRow(detailBar, 2);
                Grid.SetColumnSpan(detailBar, 2);
                grid.Children.Add(detailBar);

                // GetResourceColor checks the page dictionary first. InitializeComponent fills
                // that dictionary with "ModuleItem" only, so "Gray" comes from the application
                // resources.
                var divider = new BoxView
                {
                    Color = GetResourceColor("Gray"),
                    HeightRequest = 1
                };
                Grid.SetRow(divider, 3);
                // Spans all four columns, so the divider stretches across the star column to the
                // full row width.
                Grid.SetColumnSpan(divider, 4);
                grid.Children.Add(divider);

                // This grid becomes one placeholder row. The open tab's state view repeats it six
                // times.
                return grid;
            });
        }

        /// <summary>
        /// Opaque light grey (80% on each channel), shared by all three bars.
        /// </summary>
        private static readonly Color SkeletonColor = new Color(0.8, 0.8, 0.8, 1d);

        /// <summary>
        /// Same layout as CreateSkeletonItemTemplate, but all three bars use the shared static
        /// SkeletonColor. The closed tab's state view uses this builder.
        /// </summary>
        private DataTemplate CreateSkeletonTemplate()
        {
            // The factory runs once per templated item, so every placeholder row gets its own grid
            // and views; sharing instances across rows would not work because a view has only one
            // parent.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(20, 20, 0, 0)
                };
                // Row heights 12, 20, 16 and 1; the 20-high bars in the 12 and 16 rows are limited
                // by those rows, and the last row holds the 1-high divider.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(12) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(16) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                // Fixed columns 149, 40 and 50 wide, then a star column that takes the rest: the
                // second bar spans 239 units, the third 189 and the divider the full width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(149) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // A 10-wide marker in row 0, column 0.
                var firstBar = new DALNONO.Mobile.Controls.SkeletonView
                {
                    CornerRadius = new CornerRadius(3),
                    HeightRequest = 20,
                    BackgroundColor = SkeletonColor,
                    WidthRequest = 10
                };
                Grid.SetRow(firstBar, 0);
                Grid.SetColumn(firstBar, 0);
                grid.Children.Add(firstBar);

                var secondBar = new DALNONO.Mobile.Controls.SkeletonView
                {
                    CornerRadius = new CornerRadius(3),
                    HeightRequest = 20,
                    BackgroundColor = SkeletonColor,
                    WidthRequest = 200
                };
                Grid.SetRow(secondBar, 1);
                Grid.SetColumnSpan(secondBar, 3);
                grid.Children.Add(secondBar);

                var thirdBar = new DALNONO.Mobile.Controls.SkeletonView
                {
                    CornerRadius = new CornerRadius(3),
                    HeightRequest = 20,
                    BackgroundColor = SkeletonColor,
                    WidthRequest = 20
                };
                Grid.SetRow(thirdBar, 2);
                Grid.SetColumnSpan(thirdBar, 2);
                grid.Children.Add(thirdBar);

                // As in the other builder, the "Gray" lookup falls through to the application
                // resources unless the page dictionary gains a Color under that key.
                var divider = new BoxView
                {
                    Color = GetResourceColor("Gray"),
                    HeightRequest = 1
                };
                Grid.SetRow(divider, 3);
                Grid.SetColumnSpan(divider, 4);
                grid.Children.Add(divider);

                return grid;
            });
        }

        /// <summary>
        /// Example: "Gray" is absent from the page dictionary, so TryGetValue fails and the
        /// application dictionary supplies the color. A non-Color entry on the page is skipped in
        /// the same way.
        /// </summary>
        private Color GetResourceColor(string key)
        {
            // Page resources win over application resources, so a page-level "Gray" overrides the
            // shared one for the divider.
            if (Resources != null && Resources.TryGetValue(key, out var value) && value is Color pageColor)
            {
                return pageColor;
            }

            // Falls back to the app-wide dictionary only when the page has no Color under this
            // key; the cast throws if the app entry is missing or is not a Color.
            return (Color)Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds one list row. Both lists use the single "ModuleItem" DataTemplate whose factory
        /// calls this method, so each row in either list gets a fresh cell and grid.
        /// </summary>
        private ViewCell LoadDataTemplate()
        {
            // Rows are fixed: 0 header, 1 description, 2 change date, 3 an empty 8-unit gap, 4 the
            // 1-unit divider. Each child below is placed by these row indexes.
            Grid grid;
            StackLayout headerStack;
            // With RowSpacing 1, the row is 16 + 24 + 20 + 8 + 1 = 69 units plus 4 gaps of 1, so
            // 73 high below the 16-unit top margin.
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

            // The ticket number, the dash and the status share the same style and a 0.15 kerning
            // effect, so the header reads as one run of text.
            var ticketIdLabel = new Label {Style = (Style) App.Current.Resources["OverlineSemiBold"], VerticalTextAlignment = TextAlignment.Center, Effects = {new DALNONO.Mobile.Effects.LabelTextKerningEffect {Kerning = .15f} } };
            // The path "TickedId" must match the item property name exactly, or the label stays
            // empty.
            ticketIdLabel.SetBinding(Label.TextProperty, new Binding("TickedId"));
            var statusLabel = new Label {Style = (Style) App.Current.Resources["OverlineSemiBold"], VerticalTextAlignment = TextAlignment.Center, Effects = {new DALNONO.Mobile.Effects.LabelTextKerningEffect {Kerning = .15f} } };
            // Binds to StatusToUpper, not to a raw status property.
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
            // No row is set, so the stack takes the default row 0.
            Grid.SetColumn(headerStack, 0);
            grid.Children.Add(headerStack);

            // The description is kept to one line with a trailing ellipsis. The right margin of 10
            // keeps it off the edge, since the grid has no right margin.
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
            // The label's own style is overridden per span, because both spans set
            // CaptionCapitalGray.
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
            Grid.SetRow(updatedLabel, 2);
            grid.Children.Add(updatedLabel);

            // Unlike the skeleton dividers, this reads "Gray" straight from the application
            // resources. A missing key throws when the row is built.
            var separator = new BoxView
            {
                Color = (Color)App.Current.Resources["Gray"],
                HeightRequest = 1
            };
            // Row 3 is left empty, so the divider sits 8 units below the date.
            Grid.SetRow(separator, 4);
            grid.Children.Add(separator);
            // ListView item templates must produce a Cell, so the grid is wrapped in a ViewCell.
            return new ViewCell
            {
                View = grid
            };
        }

        /// <summary>
        /// DataTemplate takes a parameterless factory. This holder carries the page so the factory
        /// can call the instance method LoadDataTemplate.
        /// </summary>
        private sealed class ModuleItemTemplateLoader
        {
            /// <summary>
            /// Assigned in the object initializer within InitializeComponent. If it were left null,
            /// the factory would throw on first use.
            /// </summary>
            internal ServiceRequestMainView root;

            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }

        /// <summary>
        /// Factory for the open tab's loading state view.
        /// </summary>
        private sealed class OpenLoadingTemplateLoader
        {
            internal ServiceRequestMainView root;

            /// <summary>
            /// Each call creates a new DataTemplate and materialises it at once, so each of the six
            /// repeats gets its own grid.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateSkeletonItemTemplate().CreateContent();
        }

        /// <summary>
        /// Factory for the closed tab's loading state view.
        /// </summary>
        private sealed class ClosedLoadingTemplateLoader
        {
            internal ServiceRequestMainView root;

            /// <summary>
            /// Identical in shape to the open loader, but built from CreateSkeletonTemplate.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateSkeletonTemplate().CreateContent();
        }

    }
}
