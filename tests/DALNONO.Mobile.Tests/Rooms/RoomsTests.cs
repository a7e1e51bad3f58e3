using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using Android;
using Xunit;

namespace DALNONO.Mobile.Tests.Rooms
{
    /// <summary>
    /// The meeting rooms of the Kista site on the device: the grouped list, a room's information, booking a room.
    /// </summary>
    public class RoomsTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public RoomsTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void RoomListGroupsTheRoomsAndAfterAPullShowsTheHeaderWhenNoneQualifies()
        {
            var phone = Rooms();

            // Ada is free, Lounge not bookable, Linus in use, Hopper booked with nobody in it; Grace (booked, no
            // sensors) is left out.
            var screen = phone.WaitFor("BOOKED BUT UNUSED");
            var order = new[] { "AVAILABLE TO BOOK", "Ada", "NON-BOOKABLE BUT AVAILABLE", "Lounge", "USED BUT NOT BOOKED", "Linus", "BOOKED BUT UNUSED", "Hopper" }
                .Select(t => screen.IndexOf(t, StringComparison.Ordinal)).ToList();
            Assert.True(order.All(i => i >= 0) && order.SequenceEqual(order.OrderBy(i => i)), screen);
            Assert.DoesNotContain("Grace", screen);

            AppSession.Admin(server, "room/all", "{\"Bookable\":false,\"IsOccupied\":true}");
            phone.Tap("pull");
            Assert.DoesNotContain("Ada", phone.WaitFor("Sorry, we cannot find any available rooms"));
        }

        [Fact]
        public void ARoomListTheServerFailsToGiveShowsTheError()
        {
            var phone = Rooms();
            // A room without its bookings list makes the server fail the list; the client retries that for about 20 s.
            AppSession.Admin(server, "room/r1", "{\"Bookings\":null}");
            phone.Tap("pull");
            phone.WaitFor("Sorry, something went wrong", TimeSpan.FromSeconds(60));
        }

        [Fact]
        public void RoomInformationShowsDescriptionTemperatureAndBookings()
        {
            var phone = Rooms();
            phone.Tap("Lounge");
            Assert.Contains("22.5 °C", phone.WaitFor("Open area by the windows"));
            phone.Back();
            phone.WaitFor("Hopper");
            phone.Tap("Hopper");
            Assert.Contains("Booked but is not occupied", phone.WaitFor("Standup"));
        }

        [Fact]
        public void BookingAFreeRoomShowsTheStatusAndTheRoomAsBookedWithTheBooking()
        {
            var phone = Rooms();
            phone.Tap("Ada");
            Assert.Contains("{Name or title: Test User}", phone.WaitFor("30 min"));

            // The shortest length is one step of 15 minutes: "-" is gone there.
            phone.Tap("-");
            Assert.DoesNotContain("[ - ]", phone.WaitFor("15 min"));
            phone.Tap("+");
            phone.Tap("+");
            phone.Tap("+");
            phone.WaitFor("60 min");
            phone.Tap("-");
            phone.WaitFor("45 min");
            phone.Type("Name or title", "Team sync");
            phone.Tap("BOOK");
            var screen = phone.WaitFor("Booking successful");
            Assert.Contains("Team sync", screen);
            Assert.Contains("8 seats", screen);
            Assert.Contains("21.5 °C", screen);

            phone.Back();
            phone.WaitFor("BOOKED BUT UNUSED\n- Ada".Replace("\n", Environment.NewLine));
            phone.Tap("Ada");
            phone.WaitFor("Team sync");
        }

        [Fact]
        public void ABookingTheServerRefusesShowsTheFailure()
        {
            var phone = Rooms();
            phone.Tap("Ada");
            phone.WaitFor("BOOK");

            // Someone else takes the room while the form is open.
            var now = DateTime.UtcNow;
            Post("/workplace-portal.example/api/Meetingroom/BookRoom", $"{{\"RoomId\":\"r1\",\"StartDate\":\"{now:o}\",\"EndDate\":\"{now.AddHours(1):o}\",\"Title\":\"Taken\"}}");
            phone.Tap("BOOK");
            phone.WaitFor("Booking unsuccessful");
        }

        [Fact]
        public void TheBookingLengthStopsAtTheNextBookingAndThatBookingIsAccepted()
        {
            var phone = Kista(server);
            var start = DateTime.UtcNow.AddMinutes(40);
            AppSession.Admin(server, "room/r1", $"{{\"Bookings\":[{{\"Title\":\"Review\",\"Start\":\"{start:o}\",\"End\":\"{start.AddHours(1):o}\"}}]}}");
            phone.Tap("Meeting rooms");
            phone.WaitFor("Ada");
            phone.Tap("Ada");
            phone.WaitFor("Available for");
            phone.Tap("+");
            var screen = phone.WaitFor("Meeting duration" + Environment.NewLine + "40 min");
            Assert.DoesNotContain("[ + ]", screen);
            phone.Tap("BOOK");
            phone.WaitFor("Booking successful");
        }

        /// <summary>
        /// Signs in, changes the site to Kista One (its portal has the pronestor and bike service modules).
        /// </summary>
        internal static Phone Kista(ServerFixture server)
        {
            var phone = More(AppSession.SignedIn(server));
            phone.Tap("CHANGE SITE");
            phone.WaitFor("Kista One");
            phone.Tap("Kista One");
            phone.Tap("SELECT");
            phone.WaitFor("| Meeting rooms |");
            return phone;
        }

        /// <summary>
        /// Opens the More tab (again while the tab bar is still being rebuilt from the portal).
        /// </summary>
        internal static Phone More(Phone phone)
        {
            for (var end = DateTime.UtcNow.AddSeconds(30); !phone.Screen.Contains("CHANGE SITE"); Thread.Sleep(500))
            {
                Assert.True(DateTime.UtcNow < end, phone.Screen);
                phone.Tap("More");
            }

            return phone;
        }

        private Phone Rooms()
        {
            var phone = Kista(server);
            phone.Tap("Meeting rooms");
            phone.WaitFor("AVAILABLE TO BOOK");
            return phone;
        }

        private void Post(string path, string json)
        {
            using (var http = new HttpClient())
            {
                http.PostAsync(server.Address + path, new StringContent(json, Encoding.UTF8, "application/json")).Result.Dispose();
            }
        }
    }
}
