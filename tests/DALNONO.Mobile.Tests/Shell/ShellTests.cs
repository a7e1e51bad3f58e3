using Android;
using DALNONO.Mobile.Droid;
using Xunit;

namespace DALNONO.Mobile.Tests.Shell
{
    /// <summary>
    /// The app shell on the device: start route, portal load into the tab bar and More, sign-out.
    /// </summary>
    public class ShellTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public ShellTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void WorkEmailSignInShowsThePortalModulesAsTabsAndSignOutReturnsToTheStart()
        {
            var phone = AppSession.SignedIn(server);

            // The seeded user's portal lists updates, news, deliveries, myteam and contacts: the
            // feeds get no tab, the next three modules do, in server order, with More last.
            phone.WaitFor("tabs: [Home] | Deliveries | My team | Contacts | More");
            phone.Tap("More");
            phone.WaitFor("Settings");

            phone.Tap("SIGN OUT");
            Assert.Contains("USE ONBOARDING CODE", phone.WaitFor("USE WORK EMAIL"));
        }
    }
}
