/*
 * Drives Home, More, news, the profile hub and app resume through a signed-in Phone, and confirms
 * saved settings by polling the server's /_admin/state text. WaitForState reuses one HttpClient
 * and looks for a substring every 200 ms for 15 seconds. Open waits for a text before tapping it,
 * so the tap waits until the page shows that text. Several tests change server data through
 * AppSession.Admin and then wait out the app's background refresh with fixed sleeps. Fail produces
 * a faulted task for the app's unobserved-exception handling.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Xunit;

namespace DALNONO.Mobile.Tests.Home
{
    /// <summary>
    /// Home, More, news, messages, the profile hub and resume on the device against the replacement server.
    /// </summary>
    public class HomeTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public HomeTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void HomeSyncsTheUserSettingsChangesSiteAndShowsTheFeedNewestFirstSixAtATime()
        {
            var phone = AppSession.SignedIn(server);
            // The app syncs the user's settings to the server, which then records the selected
            // site code.
            WaitForState("\"SelectedSiteCode\":\"COORMW-GENERAL\"");

            // The label names the site, or "My location" while it has no title.
            phone.Tap(phone.Screen.Contains("My location") ? "My location" : "Obterex");
            phone.WaitFor("Kista One");
            phone.Tap("Kista One");
            phone.Tap("SELECT");

            // Kista's feed: three deliveries, three news and one team update; the oldest waits for "Load more...".
            var screen = phone.WaitFor("[ Load more... ]", TimeSpan.FromSeconds(30));
            Assert.Contains("Kista One", screen);
            // Cards are newest first: the delivery reminder, then the coffee bar news, then the
            // team update.
            Assert.True(screen.IndexOf("Reminder - you got a parcel") < screen.IndexOf("New coffee bar")
                && screen.IndexOf("New coffee bar") < screen.IndexOf("Fire drill"), screen);
            Assert.DoesNotContain("Garage cleaning", screen);
            phone.Tap("Load more...");
            // After Load more, the last card shows and no further page is offered.
            Assert.DoesNotContain("Load more", phone.WaitFor("Garage cleaning on Monday"));
        }

        [Fact]
        public void ANewsCardOpensItsArticleInTheInAppBrowser()
        {
            var phone = AppSession.SignedIn(server);
            phone.WaitFor("Company results Q1");
            phone.Tap("Company results Q1");
            // The in-app browser opens the article URL with an apikey query added, so only the
            // prefix is matched.
            phone.WaitFor("<web: https://serviceportal.example/news/4?apikey=");
        }

        [Fact]
        public void MoreOpensModulePagesOrTheSystemBrowserAndChangesSite()
        {
            var phone = AppSession.SignedIn(server);
            phone.Tap("More");
            phone.Tap("CHANGE SITE");
            phone.WaitFor("Kista One");
            phone.Tap("Kista One");
            phone.Tap("SELECT");
            phone.WaitFor("Meeting rooms");
            phone.Tap("More");
            Open(phone, "FAQ");
            phone.WaitFor("Frequently Asked Questions");
            phone.Back();
            Open(phone, "Intranet");
            // Intranet opens outside the app: Phone.Opened is polled for 10 seconds for a browser
            // entry with its URL, and on failure every opened entry is listed.
            for (var end = DateTime.UtcNow.AddSeconds(10); !Phone.Opened.Any(o => o.StartsWith("browser: https://serviceportal.example/pages/intranet?apikey=")); Thread.Sleep(100))
            {
                Assert.True(DateTime.UtcNow < end, string.Join("\n", Phone.Opened));
            }
        }

        [Fact]
        public void TheProfileHubEditsContactDataSavesNotificationSettingsAndShowsPolicyAndSlides()
        {
            var phone = AppSession.SignedIn(server);
            phone.Tap("More");
            phone.Tap("Settings");
            Open(phone, "Profile");
            phone.WaitFor("Enter your first name");
            // The spaces around the name are trimmed when it is saved, as the reopened profile
            // shows the bare name.
            phone.Type("Enter your first name", "  Tess  ");
            phone.Back();
            phone.WaitFor("Notification settings");
            phone.Tap("Profile");
            phone.WaitFor("{Enter your first name: Tess}");
            phone.Back();

            Open(phone, "Notification settings");
            phone.WaitFor("When you receive a new letter or parcel");
            // Turns news push off and e-mail for deliveries on; the server state confirms the
            // e-mail switch.
            phone.Tap("News about your workplace");
            phone.Tap("When you receive a new letter or parcel");
            WaitForState("\"notifyByEmail\":true");

            // The store's update follows the server's: each group is still shown once, with the current values.
            Thread.Sleep(1000);
            var screen = phone.WaitFor("(on) When you receive a new letter or parcel");
            Assert.Single(screen.Split('\n'), l => l.Trim() == "Push notifications");
            Assert.Single(screen.Split('\n'), l => l.Trim() == "E-mail notifications");
            Assert.Contains("(off) News about your workplace", screen);
            phone.Back();
            // The news setting is checked on the server once the page has been left.
            WaitForState("\"NewsNotification\":false");

            Open(phone, "Privacy policy");
            phone.WaitFor("We store your name, e-mail and settings.");
            phone.Back();
            Open(phone, "Onboarding");
            phone.WaitFor("Stay in touch with your teammates");
        }

        [Fact]
        public void HomeOpensTheMessages()
        {
            var phone = AppSession.SignedIn(server);
            phone.Tap("Messages");
            phone.WaitFor("== Messages ==");
        }

        [Fact]
        public void ResumeRefreshesTheNewsWithoutRepeatingCards()
        {
            var phone = AppSession.SignedIn(server);
            phone.WaitFor("Company results Q1");

            // The parcel's two cards leave Home when it is archived; the new article still goes above the letter's card.
            phone.Tap("Deliveries");
            phone.WaitFor("Parcel at Mail room");
            phone.Tap("Archive");
            phone.Tap("Home");
            // Waits up to 15 seconds for Home to drop the parcel card before the news is added.
            for (var end = DateTime.UtcNow.AddSeconds(15); phone.Screen.Contains("New parcel arrived"); Thread.Sleep(100))
            {
                Assert.True(DateTime.UtcNow < end, phone.Screen);
            }

            // Adds an article to the portal's news on the server, dated so it sorts above the
            // letter's card.
            AppSession.Admin(server, "news/COORMW-GENERAL", "{\"title\":\"Canteen closed Friday\",\"preamble\":\"Bring lunch.\",\"url\":\"https://serviceportal.example/news/9\",\"date\":\"2025-04-21T20:00:00\"}");

            // The news are kept a week and refreshed in the background: the second resume shows what the first fetched.
            for (var i = 0; i < 2; i++)
            {
                // Pause and then resume run the app's resume handling on the UI thread; the
                // 11-second sleep lets each background refresh finish.
                phone.Run(() =>
                {
                    phone.Activity.PerformPause();
                    phone.Activity.PerformResume();
                    return 0;
                });
                Thread.Sleep(11000);
            }

            var screen = phone.WaitFor("Canteen closed Friday");
            // The refreshed list holds the older article only once.
            Assert.Single(screen.Split('\n'), l => l == "Company results Q1");
            Assert.True(screen.IndexOf("Canteen closed Friday") < screen.IndexOf("New letter arrived"), screen);
        }

        [Fact]
        public void AFailedBackgroundCallShowsTheNoInternetAlert()
        {
            var phone = AppSession.SignedIn(server);
            // Fail leaves a faulted task that nobody observes; collecting it and running
            // finalizers raises TaskScheduler.UnobservedTaskException, which the app turns into
            // the alert.
            Fail();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            phone.WaitFor("No Internet Connection found");

            // One alert per App the process has started (the handler is the App's): close them all.
            while (phone.Screen.Contains("No Internet Connection found"))
            {
                // Each OK closes one alert, and the loop ends once none is left.
                phone.Tap("OK");
            }
        }

        [Fact]
        public void NotificationSettingsAreSavedWhenTheAppGoesToSleep()
        {
            var phone = AppSession.SignedIn(server);
            phone.Tap("More");
            phone.Tap("Settings");
            Open(phone, "Notification settings");
            // Turns off comment notifications; pausing the activity must save that, as the server
            // state then shows.
            Open(phone, "Comments on post from collegues");
            phone.Run(() =>
            {
                phone.Activity.PerformPause();
                return 0;
            });
            WaitForState("\"CommentNotification\":false");
            phone.Run(() =>
            {
                phone.Activity.PerformResume();
                return 0;
            });
            phone.Back();
            phone.WaitFor("Privacy policy");
        }

        private static void Open(Phone phone, string text)
        {
            phone.WaitFor(text);
            phone.Tap(text);
        }

        /// <summary>
        /// A background call that fails on the network, whose task nobody observes.
        /// </summary>
        private static void Fail()
        {
            // ContinueWith runs whether or not the task failed and never reads its Exception, so
            // Wait succeeds and the fault stays unobserved.
            Task.Run(() => throw new HttpRequestException("unreachable")).ContinueWith(_ => { }).Wait();
        }

        /// <summary>
        /// Fails the test if the text is not in the server state within 15 seconds.
        /// </summary>
        private void WaitForState(string text)
        {
            using (var http = new HttpClient())
            {
                for (var end = DateTime.UtcNow.AddSeconds(15); ; Thread.Sleep(200))
                {
                    var state = http.GetStringAsync(server.Address + "/_admin/state").Result;
                    if (state.Contains(text))
                    {
                        return;
                    }

                    Assert.True(DateTime.UtcNow < end, text + " not in the server state");
                }
            }
        }
    }
}
