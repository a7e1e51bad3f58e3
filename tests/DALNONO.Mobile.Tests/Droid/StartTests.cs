using Android;
using DALNONO.Mobile.Droid;
using Xunit;

namespace DALNONO.Mobile.Tests.Droid
{
    /// <summary>
    /// The app as the device starts it: Android creates MainActivity from the manifest and runs it.
    /// </summary>
    public class StartTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public StartTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void FirstStartShowsTheOnboardingCodePageAndItsButtonsWork()
        {
            var phone = AppSession.FirstStart(server);

            phone.WaitFor("USE WORK EMAIL");
            phone.Tap("USE ONBOARDING CODE");

            var screen = phone.WaitFor("SIGN IN");
            Assert.DoesNotContain("USE WORK EMAIL", screen);
        }
    }
}
