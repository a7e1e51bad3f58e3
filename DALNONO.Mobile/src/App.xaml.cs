/*
 * Sets up the application at launch and handles its lifecycle events. The constructor registers a
 * shared list-row template, starts version tracking and the TinyPubSub bridge, and hooks up
 * logging for unobserved task exceptions. Start and resume then schedule delayed background work,
 * such as analytics events and a data refresh. Each delayed method catches its own exceptions and
 * reports them through ExceptionHelper.HandleSilent. Sleep publishes a pub/sub message.
 */
using System;
using System.Net.Http;
using Acr.UserDialogs;
using Autofac;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using TinyPubSubLib;
using DALNONO.Mobile.Core.Helpers;

namespace DALNONO.Mobile
{
    public partial class App : Application
    {
        /// <summary>
        /// Static navigator whose callback replaces MainPage. It stays null until OnStart runs, so
        /// it must not be used before then.
        /// </summary>
        public static NavigationHelper MainNavigator;

        public App()
        {
            InitializeComponent();
            // Registered before MainPage is built, so the "CustomItem" resource already exists
            // when the page is created.
            Resources["CustomItem"] = CreateOpenItemTemplate();
            Xamarin.Essentials.VersionTracking.Track();
            // Must run before any TinyPubSub use, such as the publish in OnSleep.
            TinyPubSubForms.Init(this);
            SetupLogging();
            MainPage = new MainPage();
            // Stores the two-letter ISO code of the current culture; for en-US this is "en".
            Core.Helpers.Settings.DeviceLanguage = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        }

        protected override void OnStart()
        {
            MainNavigator = new NavigationHelper(page => MainPage = page);
            
            try
            {
                // The catch below only covers SetUserId and the scheduling of the tasks. The
                // delayed methods run later on the thread pool and handle their own exceptions.
                Microsoft.AppCenter.AppCenter.SetUserId(Core.Helpers.Settings.Email);

                Task
                .Delay(10000)
                .ContinueWith(arg =>
                {
                    RegisterTenSecEvent();
                });

                Task
                .Delay(20000)
                .ContinueWith(arg =>
                {
                    RegisterTwentySecEvent();
                });
            }
            catch (Exception e)
            {
                ExceptionHelper.HandleSilent(e, "AppCenter Id & instabug task");
            }
        }

        protected override void OnSleep()
        {
            // Publishes the message with a null payload, so subscribers cannot rely on any data
            // being sent with it.
            TinyPubSub.Publish("notification-settings-updated", null);
        }

        protected override void OnResume()
        {
            Microsoft.AppCenter.AppCenter.Start("ios={ios-app-secret};android={android-app-secret};",
               typeof(Microsoft.AppCenter.Analytics.Analytics),
               typeof(Microsoft.AppCenter.Crashes.Crashes));

            // Refreshes data 5 seconds after resume, then logs the analytics events at 10 and 20
            // seconds. These are the same events that OnStart schedules.
            Task
                .Delay(5000)
                .ContinueWith(arg =>
                {
                    FetchConsignmentsOnResume();
                });

            Task
                .Delay(10000)
                .ContinueWith(arg =>
                {
                    RegisterTenSecEvent();
                });

            Task
                .Delay(20000)
                .ContinueWith(arg =>
                {
                    RegisterTwentySecEvent();
                });
        }

        private void RegisterTenSecEvent()
        {
            try
            {
                // The IsNullOrEmpty check keeps Equals from being called on null. Equals is an
                // ordinal, case-sensitive comparison, so "home" does not match.
                if (!string.IsNullOrEmpty(Core.Helpers.Settings.CurrentTabbedPageTitleName) && Core.Helpers.Settings.CurrentTabbedPageTitleName.Equals("Home"))
                    Resolver.Resolve<Interfaces.IFeedbackService>().LogUserEvent("On Resume 10 sec");
            }
            catch (Exception e)
            {
                ExceptionHelper.HandleSilent(e, nameof(RegisterTenSecEvent));
            }
        }

        private void RegisterTwentySecEvent()
        {
            try
            {
                if (!string.IsNullOrEmpty(Core.Helpers.Settings.CurrentTabbedPageTitleName) && Core.Helpers.Settings.CurrentTabbedPageTitleName.Equals("Home"))
                    Resolver.Resolve<Interfaces.IFeedbackService>().LogUserEvent("On Resume 20 sec");
            }
            catch (Exception e)
            {
                ExceptionHelper.HandleSilent(e, nameof(RegisterTwentySecEvent));
            }
        }

        /// <summary>
        /// Both updates share one try block, so if UpdateDeliveries throws, UpdateNewsItems is
        /// skipped for this resume.
        /// </summary>
        private static void FetchConsignmentsOnResume()
        {
            try
            {
                var actions = Resolver.Resolve<StateStore.Actions>();
                actions.UpdateDeliveries();
                actions.UpdateNewsItems();
            }
            catch (Exception e)
            {
                ExceptionHelper.HandleSilent(e, "On resume deliveries failed");
            }
        }

        private static void SetupLogging()
        {
            // The runtime raises this event when a faulted task whose exception was never observed
            // is finalized.
            TaskScheduler.UnobservedTaskException += (sender, e) =>
            {
                // Marks the exception as observed so the runtime does not escalate it.
                e.SetObserved();
                foreach (var exception in e.Exception.InnerExceptions)
                {
                    // Network failures show the user an alert instead of being logged. The
                    // continue below skips HandleSilent for them.
                    if (exception is HttpRequestException)
                    {
                        try
                        {
                            // Any exception from showing the dialog is swallowed, so a failed
                            // alert cannot break the loop over the remaining exceptions.
                            UserDialogs.Instance.AlertAsync("No Internet Connection found. Check your connection or try again.", "Whoops!",
                                "OK");
                        }
                        catch
                        {
                            // ignored
                        }

                        continue;
                    }

                    ExceptionHelper.HandleSilent(exception, "Unhandled task exception");
                }
            };
        }

        private DataTemplate CreateOpenItemTemplate()
        {
            // The factory runs each time a list item is created, so "Gray" and "Subtitle1Regular"
            // are looked up in Resources then, not when the template is registered.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(0)
                };

                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // Tapping anywhere on the row runs the item's OpenItem command. The "." binding
                // passes the item itself as the parameter.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenItem"));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tap);

                // Rows are a 2-unit top line, a 60-unit content row and a 1-unit bottom row, 63
                // units in all. The columns split into a star-sized title area and a fixed 30-unit
                // arrow column.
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
                // The title has no column set, so it stays in column 0 and leaves the arrow column
                // free.
                title.SetBinding(Label.TextProperty, new Binding("Title"));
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
                // Binds to SettingsHelper.Current rather than to the item, so every row's arrow
                // colour follows the shared SecondaryColor setting.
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
                // The bottom line spans both columns, so it runs under the title and the arrow,
                // just like the top line.
                Grid.SetRow(bottomLine, 2);
                Grid.SetColumnSpan(bottomLine, 2);
                grid.Children.Add(bottomLine);

                return grid;
            });
        }
    }
}
