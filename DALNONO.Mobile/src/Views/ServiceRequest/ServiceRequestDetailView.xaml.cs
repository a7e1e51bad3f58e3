/*
 * Builds the detail page for a service request and wires its view model to the page's lifecycle
 * and navigation. The constructor attaches code-built item templates to two bindable layouts
 * defined in the XAML, then sets the view model as the binding context. Appearing and disappearing
 * are forwarded to that view model, and SetServiceRequestItem hands it a new entity and tells it
 * to reload. The template builders look up styles and colors through FindResource, which checks
 * page resources before application resources.
 */
using System;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.ViewModels.ServiceRequest;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DALNONO.Mobile.Views.ServiceRequest
{
    public partial class ServiceRequestDetailView : ContentPage
    {
        readonly ServiceRequestDetailViewModel ViewModel;

        /// <summary>
        /// Parameterless form used when the page is created without a view model; it resolves one
        /// from the container and passes it to the main constructor.
        /// </summary>
        public ServiceRequestDetailView()
            : this(Resolver.Resolve<ServiceRequestDetailViewModel>())
        {
        }

        public ServiceRequestDetailView(ServiceRequestDetailViewModel vm)
        {
            // Must run first, because it creates the itemsList and commentsList elements that the
            // next two calls configure.
            InitializeComponent();
            // The rows and comments use the code templates, which bind the names the data has.
            BindableLayout.SetItemTemplate(itemsList, new DataTemplate(CreateEntryItemView));
            // The loader receives this page in parentValues, and its LoadDataTemplate method
            // becomes the factory that builds each comment view.
            BindableLayout.SetItemTemplate(commentsList, new DataTemplate(new CommentTemplateLoader { parentValues = new object[] { this } }.LoadDataTemplate));
            BindingContext = vm;
            ViewModel = vm;
            // Gives the view model this page's navigation stack, so it can push or pop pages
            // itself.
            vm.Navigation = Navigation;
        }

        string _Id = string.Empty;
        public string Id
        {
            get => _Id;
            set
            {
                // Uses an ordinal comparison, so property-changed is raised only when the text
                // really differs, including differences in case only.
                if (string.Equals(_Id, value, StringComparison.Ordinal))
                    return;
                _Id = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Assumes the binding context is still a ViewModelBase; any other object there makes the
        /// cast throw. The view model is notified before the base page raises its own Appearing
        /// event.
        /// </summary>
        protected override void OnAppearing()
        {
            ((ViewModels.ViewModelBase)BindingContext).Appearing();
            base.OnAppearing();

        }

        protected override void OnDisappearing()
        {
            ((ViewModels.ViewModelBase)BindingContext).Disappearing();
            base.OnDisappearing();
        }

        /// <summary>
        /// Item is set before OnAppear so that OnAppear runs with the new entity already in place.
        /// </summary>
        public void SetServiceRequestItem(Core.Rest.Models.ServiceRequestEntity serviceRequestItem)
        {
            ViewModel.Item = serviceRequestItem;
            ViewModel.OnAppear();
        }

        /// <summary>
        /// Builds one row for itemsList: a StackLayout whose state comes from CurrentStateTest,
        /// showing a skeleton bar in the Loading state and otherwise a 72-unit grid. That grid has
        /// a 70-unit icon column, a text column filling the rest, two equal text rows and a 1-unit
        /// separator row. With zero spacing, the text rows share 72 − 1 = 71 units, so each is 35.5
        /// units high.
        /// </summary>
        private View CreateEntryItemView()
        {
            var layout = new StackLayout();
            layout.SetBinding(StateLayout.CurrentStateProperty, "CurrentStateTest");
            Grid.SetRow(layout, 4);

            var loadingState = new StateView
            {
                StateKey = LayoutState.Loading,
                Template = new DataTemplate(CreateLoadingStateView)
            };
            // Registers the loading placeholder, so that StateLayout swaps it in whenever the
            // bound state is Loading.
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
            // Spans both text rows, so the icon stays vertically centred against the whole
            // two-line block.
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
            secondLabel.SetBinding(Label.TextProperty, "SecodText");
            grid.Children.Add(secondLabel);

            // Its 10-unit left margin matches the labels' left margin. Placed in column 1 only,
            // the line starts under the text rather than under the icon.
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
        /// Placeholder bar shown while an entry is loading.
        /// </summary>
        private object CreateLoadingStateView()
        {
            return new SkeletonView
            {
                CornerRadius = 3,
                HeightRequest = 20,
                WidthRequest = 200,
                Margin = new Thickness(20, 26),
                BackgroundColor = new Color(0.8, 0.8, 0.8, 1)
            };
        }

        /// <summary>
        /// Builds a template with the same grid as CreateEntryItemView, but with a skeleton bar in
        /// place of the first text line. The icon and second line stay bound to IconCode and
        /// SecodText.
        /// </summary>
        private DataTemplate CreateItemTemplate()
        {
            return new DataTemplate(() =>
            {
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
                Grid.SetRowSpan(iconLabel, 2);
                grid.Children.Add(iconLabel);

                var skeleton = new SkeletonView();
                skeleton.SetValue(BoxView.CornerRadiusProperty, new CornerRadius(6));
                // With a height of 10, the top and bottom margins give the bar 9 + 10 + 3 = 22
                // units within the first 35.5-unit row.
                skeleton.Margin = new Thickness(10, 9, 70, 3);
                Grid.SetColumn(skeleton, 1);
                Grid.SetRow(skeleton, 0);
                skeleton.HeightRequest = 10;
                skeleton.BackgroundColor = Color.FromHex("#CCCCCC");
                skeleton.WidthRequest = 5;
                grid.Children.Add(skeleton);

                var secondLabel = new Label
                {
                    Margin = new Thickness(10, 0, 16, 0)
                };
                Grid.SetColumn(secondLabel, 1);
                Grid.SetRow(secondLabel, 1);
                secondLabel.SetBinding(Label.TextProperty, "SecodText");
                secondLabel.Style = (Style)FindResource("Body2SansRegular");
                secondLabel.TextColor = (Color)FindResource("BlackMediumEmphasis");
                secondLabel.MaxLines = 2;
                secondLabel.LineBreakMode = LineBreakMode.TailTruncation;
                grid.Children.Add(secondLabel);

                var divider = new BoxView();
                Grid.SetRow(divider, 2);
                divider.Margin = new Thickness(10, 0, 0, 0);
                Grid.SetColumn(divider, 1);
                divider.BackgroundColor = Color.FromHex("#E2E2E2");
                divider.HeightRequest = 1;
                grid.Children.Add(divider);

                return grid;
            });
        }

        /// <summary>
        /// Checks page-level resources before application-level ones, so a page resource overrides
        /// an application resource with the same key. It returns null when neither has the key, and
        /// callers cast the result directly, so every key they use must be defined in one of the
        /// two dictionaries.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
