using System;
using System.Net.Http;
using System.Threading;
using Android;
using DALNONO.Mobile.Droid;
using DALNONO.Mobile.Tests.Rooms;
using Xunit;

namespace DALNONO.Mobile.Tests.Bike
{
    /// <summary>
    /// The bike service of the Kista site on the device: status, information, booking a slot and cancelling it.
    /// </summary>
    public class BikeTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// The fixture's Address is used for direct HTTP calls and is what Offline restores
        /// afterwards.
        /// </summary>
        private readonly ServerFixture server;

        public BikeTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void StatusLinksToSettingsUntilThePhoneNumberIsGivenThenOffersBooking()
        {
            var phone = Status();
            // WaitFor returns the screen once it contains the text, so the hint is checked before
            // the number is given, and Book service after.
            Assert.Contains("You must enter name, e-mail and phone number", phone.WaitFor("Open settings"));
            Assert.Contains("Bike service on site", Ready(phone));
        }

        [Fact]
        public void InformationShowsTheServerText()
        {
            var phone = Status();
            phone.WaitFor("Information");
            phone.Tap("Information");
            phone.WaitFor("Leave your bike at the bike room before 9.");
        }

        [Fact]
        public void BookingASlotIsKeptOverARestartAndShownOnTheStatusPage()
        {
            var phone = Status();
            Ready(phone);
            var day = Book(phone, 2);
            // The server stores the booking under the name that came from the sign-in.
            Assert.Contains("\"namn\":\"Test User\"", State());

            phone.Quit();
            // Starting without FirstStart keeps the same data folder, so this is a restart with
            // the app's stored data intact.
            phone = Phone.Start(typeof(MainActivity).Assembly);
            phone.WaitFor("| Meeting rooms |");
            RoomsTests.More(phone).WaitFor("Bike service");
            phone.Tap("Bike service");
            phone.WaitFor(day.ToString("d"));
        }

        [Fact]
        public void CancellingRemovesTheBookingOnTheServerAndTheStatusPage()
        {
            var phone = Status();
            Ready(phone);
            Book(phone, 2);
            phone.Tap("Cancel booking");
            phone.WaitFor("Do you want to cancel the reservation?");
            phone.Tap("Yes");
            phone.WaitFor("Book service");
            // After a successful cancel, the server's bookings object is left empty.
            Assert.Contains("\"bikeBookings\":{}", State());
        }

        [Fact]
        public void CancellingWithoutNetworkShowsTheErrorAndKeepsTheBooking()
        {
            var phone = Status();
            Ready(phone);
            var day = Book(phone, 2);

            // The bike service's address is taken when its page first opens after a start.
            phone.Quit();
            // The status page is opened for the first time inside Offline, so it resolves its
            // address to the closed port.
            phone = Phone.Start(typeof(MainActivity).Assembly);
            phone.WaitFor("| Meeting rooms |");
            RoomsTests.More(phone).WaitFor("Bike service");
            AppSession.Offline(server, () =>
            {
                phone.Tap("Bike service");
                phone.WaitFor("Cancel booking");
                phone.Tap("Cancel booking");
                phone.Tap("Yes");
                phone.WaitFor("Error cancelling the booking");
            });
            phone.Tap("OK");
            // After the error is dismissed, the booked date is still shown.
            phone.WaitFor(day.ToString("d"));
        }

        [Fact]
        public void CancellingTooLateAlertsAndKeepsTheBookingWhileAnUnknownBookingIsForgotten()
        {
            var phone = Status();
            Ready(phone);
            // A slot only one day ahead is refused for cancelling, which the next alert shows.
            Book(phone, 1);
            phone.Tap("Cancel booking");
            phone.Tap("Yes");
            phone.WaitFor("It's to late to cancel the reservation");
            phone.Back();
            phone.WaitFor("Cancel booking");

            // The server no longer knows the booking (code 7): the app forgets it without a word.
            AppSession.Admin(server, "reset");
            phone.Tap("Cancel booking");
            phone.Tap("Yes");
            // Once the booking is forgotten, the page offers booking again, and the screen must
            // not contain "+--".
            Assert.DoesNotContain("+--", phone.WaitFor("Book service"));
        }

        [Fact]
        public void BookingASlotThatFilledUpMeanwhileAlerts()
        {
            var phone = Status();
            Ready(phone);
            phone.Tap("Book service");
            phone.WaitFor("[ Book ]");
            // Seven direct bookings (i from 3 to 9) under another name are made after the booking
            // page has loaded, so the slot the app then picks is expected to be refused.
            for (var i = 3; i < 10; i++)
            {
                Get("/www.cykelservice.nu/cs/capi/boka/?id=s1&namn=Other&epost=other@tenant.example");
            }

            Choose(phone, 2);
            phone.WaitFor("The selected slot seems to be recently booked");
            phone.Tap("OK");
        }

        [Fact]
        public void IntroPageShowsItsTextAndLeadsToTheStatusPage()
        {
            var phone = RoomsTests.Kista(server);
            RoomsTests.More(phone).WaitFor("Bike campaign");
            phone.Tap("Bike campaign");
            phone.WaitFor("A mechanic comes to the office and services your bike.");
            phone.Tap("Book");
            phone.WaitFor("Open settings");
        }

        private Phone Status()
        {
            // From the Kista home screen, Bike service sits under the More tab.
            var phone = RoomsTests.Kista(server);
            RoomsTests.More(phone).WaitFor("Bike service");
            phone.Tap("Bike service");
            return phone;
        }

        /// <summary>
        /// Gives the phone number in the settings (name and e-mail come from the sign-in).
        /// </summary>
        private static string Ready(Phone phone)
        {
            phone.WaitFor("Open settings");
            phone.Tap("Open settings");
            phone.WaitFor("Enter your phone number");
            phone.Type("Enter your phone number", "+46701112233");
            // Going back from settings returns to the status page, which now offers Book service.
            phone.Back();
            return phone.WaitFor("Book service");
        }

        /// <summary>
        /// Books the slot in days from today; returns its date once the status page shows it.
        /// </summary>
        private static DateTime Book(Phone phone, int days)
        {
            phone.Tap("Book service");
            phone.WaitFor("[ Book ]");
            var day = Choose(phone, days);
            // The confirmation alert shows the date as yyyy-MM-dd, while the status page uses the
            // current culture's short date.
            phone.WaitFor("You have booked a service for " + day.ToString("yyyy-MM-dd"));
            phone.Tap("OK");
            phone.WaitFor(day.ToString("d"));
            return day;
        }

        private static DateTime Choose(Phone phone, int days)
        {
            var day = DateTime.Today.AddDays(days);
            // The code assumes the calendar opens on tomorrow's month. For example, on the 30th of
            // a 31-day month with days 2, tomorrow is the 31st but the day is the 1st, so ">" is
            // tapped once.
            if (day.Month != DateTime.Today.AddDays(1).Month)
            {
                phone.Tap(">");
            }

            // The days turn selectable once the free slots have loaded.
            for (var end = DateTime.UtcNow.AddSeconds(15); phone.Tap(day.Day.ToString()).EndsWith("(nothing happens)"); Thread.Sleep(100))
            {
                Assert.True(DateTime.UtcNow < end, phone.Screen);
            }

            phone.Tap("Book");
            phone.WaitFor("Confirm");
            phone.Tap("Confirm");
            return day;
        }

        private string Get(string path)
        {
            using (var http = new HttpClient())
            {
                // Blocks on the result; a status other than success throws.
                return http.GetStringAsync(server.Address + path).Result;
            }
        }

        private string State() => Get("/_admin/state");
    }
}
