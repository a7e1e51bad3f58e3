/*
 * Drives the Android app through Phone sessions, which tap, type and wait for on-screen text,
 * against the shared ServerFixture. AppSession.Admin changes server data partway through a test,
 * and State reads the server's admin state as raw JSON for assertions. Loading and SpinnerHides
 * work as a pair: take a snapshot of the open loading dialogs before an action, then wait until
 * every dialog not in that snapshot has closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Acr.UserDialogs;
using Android;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Droid;
using Xamarin.Forms;
using Xunit;

namespace DALNONO.Mobile.Tests.Onboarding
{
    /// <summary>
    /// Onboarding on the device against the server: code and work e-mail sign-in, e-mail verification,
    /// site choice, welcome slides and privacy consent, the home screen, token refresh and sign-out.
    /// </summary>
    public class OnboardingTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Passed to WaitFor where a step waits on sign-in or a site list from the server. Other
        /// waits use WaitFor's own default.
        /// </summary>
        private static readonly TimeSpan Slow = TimeSpan.FromSeconds(40);
        private readonly ServerFixture server;

        public OnboardingTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void CodeSignInAlertsOnEmptyAndWrongCodesAndOpensTheSiteListForSeveralPortals()
        {
            var phone = AppSession.FirstStart(server);
            phone.WaitFor("USE ONBOARDING CODE");
            // Run fetches the "left" and "right" views on the app side while the first page is
            // still the root, so the same view objects can be checked after the page is replaced.
            var bars = phone.Run(() => new[] { "left", "right" }.Select(((NavigationPage)Xamarin.Forms.Application.Current.MainPage).RootPage.FindByName<View>).ToList());
            phone.Tap("USE ONBOARDING CODE");
            // Signing in with no code typed must bring up the empty-code alert.
            phone.Tap("SIGN IN");
            phone.WaitFor("You must enter a valid code!");
            phone.Tap("OK");
            phone.Type("Tap here", "NOSUCH");
            phone.WaitFor("Can't find any portals based on that code");
            phone.Tap("OK");

            phone.Tap("USE ONBOARDING CODE");
            // This code matches more than one portal, so the site list opens with both sites.
            phone.Type("Tap here", "MULTI");
            var screen = phone.WaitFor("Kista One", Slow);
            Assert.Contains("Solna Strand", screen);
            Assert.Contains("Select site", screen);

            // The code page's header bars stop moving once the page is gone.
            Assert.DoesNotContain(bars, bar => phone.Run(() => bar.AnimationIsRunning("TranslateTo")));
        }

        [Fact]
        public void UnverifiedEmailCanResendTheMailAndContinuesToTheSitesOnceVerified()
        {
            // "%7C" is the URL encoding of "|", so the route names the same user,
            // auth0|unverified, that the state check below looks for.
            var phone = SignIn("signin/auth0%7Cunverified", "Almost there!");
            phone.Tap("Resend verification email");
            phone.WaitFor("Email sent!");
            phone.Tap("CONTINUE");
            phone.WaitFor("you have not verified your email");
            // State is searched as plain text, so the key and value must match the server's JSON
            // exactly.
            Assert.Contains("\"auth0|unverified\":1", State());
            phone.Tap("OK");
            // The account is marked verified between the two CONTINUE taps, so only the second one
            // gets through.
            AppSession.Admin(server, "account/auth0%7Cunverified", "{\"email_verified\":true}");
            phone.Tap("CONTINUE");
            phone.WaitFor("Kista One", Slow);
        }

        [Fact]
        public void UserWithoutSitesSeesNoAccessAndTryAgainReturnsToTheFirstPage()
        {
            var phone = SignIn("signin/auth0%7Cnosites", "No access");
            Assert.Contains("no.sites@other.example does not have access", phone.Screen);

            phone.Tap("try again.");
            phone.WaitFor("USE WORK EMAIL");
        }

        [Fact]
        public void SiteIsChosenWithDistanceAndSearchFromHomeAndChangedFromMore()
        {
            var phone = AppSession.SignedIn(server);
            phone.Tap("\uE568"); // the pin beside the site name (or "My location")
            // The list shows a distance next to each site.
            Assert.Contains("5 km", phone.WaitFor("Kista One", Slow));
            // The filter "kis" must leave Solna Strand out of the list.
            phone.Type("Search", "kis");
            Assert.DoesNotContain("Solna Strand", phone.WaitFor("11 km"));
            phone.Tap("Kista One");
            phone.Tap("SELECT");
            phone.WaitFor("tabs: [Home] | Meeting rooms | Deliveries | Parking | More", Slow);
            // The chosen site is stored on the server as KISTA.
            Assert.Contains("\"SelectedSiteCode\":\"KISTA\"", State());

            phone.Tap("More");
            phone.Tap("CHANGE SITE");
            phone.WaitFor("Solna Strand", Slow);
            phone.Tap("Solna Strand");
            phone.Tap("SELECT");
            // Solna Strand's portal gives a different set of tabs from Kista One.
            phone.WaitFor("tabs: [Home] | FAQ | Contacts | More", Slow);

            // An empty site list still takes the spinner away.
            AppSession.Admin(server, "account/auth0%7Ctest-user", "{\"portals\":[]}");
            // The snapshot is taken before the tap, so only dialogs opened by this site change are
            // waited on.
            var shown = Loading();
            phone.Tap("More");
            phone.Tap("CHANGE SITE");
            phone.WaitFor("Select site");
            SpinnerHides(shown);
        }

        [Fact]
        public void FirstCodeSignInWelcomesWithThePortalAndAsksForPrivacyConsent()
        {
            var phone = AppSession.FirstStart(server);
            phone.WaitFor("USE ONBOARDING CODE");
            phone.Tap("USE ONBOARDING CODE");
            phone.Type("Tap here", "KISTA1");
            phone.WaitFor("FOR");
            phone.WaitFor("You can ask us to remove them", Slow);
            phone.Tap("CONTINUE");
            Assert.Contains("Privacy Policy", phone.Screen);

            // Tapping the consent line gives consent before CONTINUE.
            phone.Tap("You can ask us to remove them at any time.");
            phone.Tap("CONTINUE");
            phone.WaitFor("tabs: [Home] | Meeting rooms | Deliveries | Parking | More", Slow);
        }

        [Fact]
        public void CompanyUserGetsTheWelcomeSlidesInsteadOfPrivacyConsent()
        {
            // With null as the admin route, no admin call is made and the seeded user signs in.
            var phone = SignIn(null, "Show me around");
            phone.Tap("Show me around");
            phone.WaitFor("Stay in touch with your teammates");
            phone.Tap("Next");
            phone.Tap("Enable notifications");
            phone.WaitFor("Expand your knowledge");
            // The curly apostrophe has to match the on-screen text exactly.
            phone.Tap("Let’s begin!");
            var screen = phone.WaitFor("tabs:", Slow);
            Assert.DoesNotContain("Privacy Policy", screen);
        }

        [Fact]
        public void HomeShowsThreeModuleTabsAndMoreAndStaysAfterARestart()
        {
            var phone = AppSession.SignedIn(server);

            // The seeded user's portal lists updates, news, deliveries, myteam and contacts: the
            // feeds get no tab, the next three modules do, in server order, with More last.
            phone.WaitFor("tabs: [Home] | Deliveries | My team | Contacts | More");
            phone.Quit();
            // A fresh start from the app assembly, with no sign-in step, must reach the same tabs.
            // This shows the session outlasts a restart.
            phone = Phone.Start(typeof(MainActivity).Assembly);
            phone.WaitFor("tabs: [Home] | Deliveries | My team | Contacts | More", Slow);
            phone.Tap("More");
            phone.WaitFor("Settings");
        }

        [Fact]
        public void DueTokenIsRefreshedSilentlyAtStartExpiredOneEndsInNoPortalsAndSignOutReturnsToTheFirstPage()
        {
            // The admin route sets a token lifetime, so the token falls due while the test is
            // still running.
            var phone = SignIn("token-lifetime/10", "Show me around");
            phone.Tap("Skip");
            phone.WaitFor("tabs: [Home] | Deliveries", Slow);
            var token = Settings.MWAccessToken;
            phone.Quit();
            Thread.Sleep(1100); // a token names the second it was issued in
            phone = Phone.Start(typeof(MainActivity).Assembly);
            phone.WaitFor("tabs: [Home] | Deliveries", Slow);
            // A different token after the restart shows it was refreshed during start-up.
            Assert.NotEqual(token, Settings.MWAccessToken);

            // The token expires while the app is open: the site list can't be fetched, and the app says so.
            while (DateTime.UtcNow <= Settings.TokenValidTo.AddSeconds(1))
            {
                Thread.Sleep(200);
            }

            var shown = Loading();
            phone.Tap("More");
            phone.Tap("CHANGE SITE");
            phone.WaitFor("No portals found", Slow);
            phone.Tap("OK");
            SpinnerHides(shown);
            phone.Quit();
            phone = Phone.Start(typeof(MainActivity).Assembly);
            phone.WaitFor("tabs: [Home] | Deliveries", Slow);

            phone.Tap("More");
            phone.Tap("SIGN OUT");
            Assert.Contains("USE ONBOARDING CODE", phone.WaitFor("USE WORK EMAIL"));
        }

        /// <summary>
        /// A first start signing in with the work e-mail after the server's admin route (if any), until text shows.
        /// </summary>
        private Phone SignIn(string admin, string text)
        {
            var phone = AppSession.FirstStart(server);
            // The admin route is applied before USE WORK EMAIL is tapped, so the sign-in already
            // sees the changed server data.
            if (admin != null)
            {
                AppSession.Admin(server, admin);
            }

            phone.WaitFor("USE WORK EMAIL");
            phone.Tap("USE WORK EMAIL");
            phone.WaitFor(text, Slow);
            return phone;
        }

        /// <summary>
        /// The loading dialogs showing now.
        /// </summary>
        private static List<ProgressDialog> Loading()
        {
            // The copy is made while holding a lock on the list itself. This keeps the snapshot
            // consistent with code that changes the list under the same lock.
            var showing = ((UserDialogsImpl)UserDialogs.Instance).Showing;
            lock (showing)
            {
                return showing.ToList();
            }
        }

        /// <summary>
        /// Waits until no loading dialog shows that did not show before (shown).
        /// </summary>
        private static void SpinnerHides(List<ProgressDialog> shown)
        {
            // Allows 15 s, checking every 100 ms. Except drops dialogs that were in the snapshot.
            // For example, if one dialog was open before and a new one opened, the loop waits only
            // for the new one.
            for (var end = DateTime.UtcNow.AddSeconds(15); Loading().Except(shown).Any(); Thread.Sleep(100))
            {
                Assert.True(DateTime.UtcNow < end, "The loading dialog still shows");
            }
        }

        private string State()
        {
            using (var http = new HttpClient())
            {
                // Blocks on .Result and returns the admin state as raw JSON text, which the tests
                // search with Contains.
                return http.GetStringAsync(server.Address + "/_admin/state").Result;
            }
        }
    }
}
