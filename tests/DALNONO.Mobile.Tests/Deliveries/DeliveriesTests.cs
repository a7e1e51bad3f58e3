/*
 * Drives the Deliveries tab through a Phone from AppSession and reads the server fixture's
 * /_admin/state as raw text to confirm what the app saved. Tests tap visible text and wait for
 * text on the rendered screen string, so their assertions work on screen contents, not on view
 * objects. WaitUntil polls the screen for a condition, and the onboarding test uses the same loop
 * with a longer limit. One test deserializes a NotificationsItem directly, with no device.
 */
using System;
using System.Net.Http;
using System.Threading;
using Android;
using DALNONO.Mobile.Core.MyDeliveries;
using Newtonsoft.Json;
using Xunit;

namespace DALNONO.Mobile.Tests.Deliveries
{
    /// <summary>
    /// Deliveries on the device against the replacement server's deliveries GraphQL: inbox and archive, detail,
    /// sign-in panel, substitute, home widgets and the e-mail setting.
    /// </summary>
    public class DeliveriesTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public DeliveriesTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void TheInboxAndTheArchiveShowTheServersConsignments()
        {
            // The inbox lists both active consignments, while the archived one, known by its
            // timestamp, stays out.
            var phone = Deliveries();
            var inbox = phone.WaitFor("Letter at Mail room");
            Assert.Contains("Parcel at Mail room", inbox);
            Assert.DoesNotContain("2025-03-10 10:00", inbox);

            // The Archived tab swaps the list: only the archived consignment shows, and the active
            // parcel is gone.
            phone.Tap("Archived");
            var archive = phone.WaitFor("2025-03-10 10:00");
            Assert.DoesNotContain("Parcel at Mail room", archive);
        }

        [Fact]
        public void ArchivingFromTheInboxMovesTheConsignmentToTheArchiveAndOffHome()
        {
            var phone = Deliveries();
            phone.WaitFor("Letter at Mail room");
            // The first Archive button on screen belongs to the parcel, as the wait for the parcel
            // to leave the inbox shows.
            phone.Tap("Archive");
            WaitUntil(phone, s => !s.Contains("Parcel at Mail room"));
            phone.Tap("Archived");
            phone.WaitFor("Parcel at Mail room");

            // The parcel's notifications are archived with it: Home keeps only the letter's card.
            phone.Tap("Home");
            // This is polled, not asserted once, because Home may still show the earlier cards
            // when the tab opens.
            WaitUntil(phone, s => s.Contains("New letter arrived") && !s.Contains("New parcel arrived") && !s.Contains("Reminder - you got a parcel"));
        }

        [Fact]
        public void TheDetailShowsTheParcelAndTheQrCodeOfItsUrlAndArchives()
        {
            var phone = Deliveries();
            phone.WaitFor("Parcel at Mail room");
            phone.Tap("Parcel at Mail room");
            // The detail shows the QR code as a barcode marker carrying the consignment's URL, so
            // waiting for it also waits for the detail to load.
            var detail = phone.WaitFor("<barcode: https://smartflow.example/c/500>");
            Assert.Contains("PN123456789SE", detail);
            Assert.Contains("Forwarder: PostNord", detail);
            Assert.Contains("Pick-up point: Mail room", detail);

            phone.Tap("ARCHIVE");
            phone.WaitFor("== Deliveries ==");
            WaitUntil(phone, s => s.Contains("Letter at Mail room") && !s.Contains("Parcel at Mail room"));
        }

        [Fact]
        public void LettersAndArchivedConsignmentsHaveNoQrCodeOrArchiveOnTheirDetail()
        {
            var phone = Deliveries();
            phone.WaitFor("Letter at Mail room");
            phone.Tap("Letter at Mail room");
            Assert.DoesNotContain("<barcode:", phone.WaitFor("BR987654"));
            phone.Tap("CLOSE");
            phone.Tap("Archived");
            phone.WaitFor("2025-03-10 10:00");
            phone.Tap("2025-03-10 10:00");
            var archived = phone.WaitFor("PN000111222SE");
            // An archived consignment's detail offers neither ARCHIVE nor a QR code.
            Assert.DoesNotContain("ARCHIVE", archived);
            Assert.DoesNotContain("<barcode:", archived);
        }

        [Fact]
        public void AUserWithoutWorkEmailSeesTheSignInPanelWhoseButtonLeadsToSignIn()
        {
            // FirstStart gives a phone with no signed-in user; onboarding with the KISTA1 code
            // then leaves a user without a work e-mail.
            var phone = AppSession.FirstStart(server);
            phone.WaitFor("USE ONBOARDING CODE");
            phone.Tap("USE ONBOARDING CODE");
            phone.WaitFor("Tap here");
            phone.Type("Tap here", "KISTA1");
            phone.WaitFor("You can ask us to remove them at any time.");
            phone.Tap("You can ask us to remove them at any time.");
            phone.Tap("CONTINUE");
            // Waits up to 30 seconds for the tab bar and taps Skip each time the intro tour shows;
            // after the deadline it fails with the current screen as the message.
            for (var end = DateTime.UtcNow.AddSeconds(30); !phone.Screen.Contains("tabs:"); Thread.Sleep(100))
            {
                if (phone.Screen.Contains("Show me around"))
                {
                    phone.Tap("Skip");
                }

                Assert.True(DateTime.UtcNow < end, phone.Screen);
            }

            phone.WaitFor("| Deliveries");
            phone.Tap("Deliveries");
            // Without a work e-mail, the tab shows the not-connected panel instead of
            // consignments, and its SIGN IN button leads to the sign-in choice.
            Assert.DoesNotContain("Mail room", phone.WaitFor("You are not connected to this service"));
            phone.Tap("SIGN IN");
            phone.WaitFor("USE WORK EMAIL");
        }

        [Fact]
        public void ASubstituteIsSearchedAmongTheContractsColleaguesPickedAndRemoved()
        {
            var phone = AppSession.SignedIn(server);
            phone.Tap("More");
            phone.Tap("Settings");
            phone.WaitFor("No substitute set");
            phone.Tap("No substitute set");
            phone.WaitFor("Search user here...");

            // A search still running when the text is cleared shows nothing.
            phone.Type("Search user here...", "sa");
            phone.Type("Search user here...", "");
            // The pause gives the abandoned "sa" search time to return, and its result must not
            // reach the screen.
            Thread.Sleep(1500);
            Assert.DoesNotContain("Sara Site", phone.Screen);

            phone.Type("Search user here...", "sa");
            Assert.DoesNotContain("Maria Manager", phone.WaitFor("Sara Site"));
            phone.Tap("Sara Site");
            phone.Tap("YES");
            phone.WaitFor("== Settings ==");
            phone.WaitFor("Sara Site");
            // The server state records the chosen colleague's id as assignee, and REMOVE below
            // sets it back to null.
            Assert.Contains("\"assignee\":102", State());

            phone.Tap("Sara Site");
            phone.Tap("REMOVE");
            phone.WaitFor("No substitute set");
            Assert.Contains("\"assignee\":null", State());
        }

        [Fact]
        public void DeliveryNotificationsAreHomeWidgetsAndTheEmailSettingIsSavedAndReadBack()
        {
            var phone = AppSession.SignedIn(server);
            var home = phone.WaitFor("Reminder - you got a parcel to pick-up");
            Assert.Contains("New letter arrived", home);
            phone.Tap("New letter arrived");
            phone.WaitFor("BR987654");
            phone.Back();

            phone.Tap("More");
            phone.Tap("Settings");
            phone.WaitFor("Notification settings");
            phone.Tap("Notification settings");
            phone.WaitFor("(off) When you receive a new letter or parcel");
            phone.Tap("When you receive a new letter or parcel");
            // Polls the admin state until notifyByEmail is true; reopening the page then has to
            // show the switch read back as on.
            WaitUntil(phone, s => State().Contains("\"notifyByEmail\":true"));
            phone.Back();
            phone.Tap("Notification settings");
            phone.WaitFor("(on) When you receive a new letter or parcel");
        }

        [Fact]
        public void ANotificationWithoutTypeStatusOrConsignmentStillHasATitle()
        {
            // JSON holding only an id leaves type, status and consignment unset, so Title falls
            // back to "New" and neither flag is set.
            var notification = JsonConvert.DeserializeObject<NotificationsItem>("{\"id\":904}");

            Assert.Equal("New", notification.Title);
            Assert.False(notification.IsArrived || notification.Archived);
        }

        private Phone Deliveries()
        {
            var phone = AppSession.SignedIn(server);
            phone.WaitFor("| Deliveries");
            phone.Tap("Deliveries");
            return phone;
        }

        /// <summary>
        /// Returns the admin state as raw JSON text, which the tests check with substring matches.
        /// </summary>
        private string State()
        {
            using (var http = new HttpClient())
            {
                return http.GetStringAsync(server.Address + "/_admin/state").Result;
            }
        }

        /// <summary>
        /// Checks the screen every 100 ms for 15 seconds; the first failed check after the deadline
        /// fails the test, with the screen text as the message.
        /// </summary>
        private static void WaitUntil(Phone phone, Func<string, bool> shown)
        {
            for (var end = DateTime.UtcNow.AddSeconds(15); !shown(phone.Screen); Thread.Sleep(100))
            {
                Assert.True(DateTime.UtcNow < end, phone.Screen);
            }
        }
    }
}
