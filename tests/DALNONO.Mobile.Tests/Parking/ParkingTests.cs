using System;
using System.Linq;
using Android;
using Xunit;

namespace DALNONO.Mobile.Tests.Parking
{
    /// <summary>
    /// Parking and charging, find parking and the campus map on the device, for the test user at the Kista site.
    /// </summary>
    public class ParkingTests : IClassFixture<ServerFixture>
    {
        private const string List = "\ue241";
        private readonly ServerFixture server;

        public ParkingTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void ParkingStartPageShowsTheServerTextsAndOpensTheMenuLinksAndInformation()
        {
            var phone = Parking();

            // The title comes from the server, the description and the menu from their defaults.
            var screen = phone.WaitFor("My Subscriptions");
            Assert.Contains("First time parking at Kista One?", screen);
            Assert.Contains("To park on Examplecorp's parking ground", screen);
            var before = Phone.Opened.Count;
            phone.Tap("Register account for payment");
            phone.Tap("Pay for parking and electricity");
            phone.Tap("My Subscriptions");
            for (var end = DateTime.UtcNow.AddSeconds(10); Phone.Opened.Count < before + 3 && DateTime.UtcNow < end;)
            {
                System.Threading.Thread.Sleep(100);
            }

            var opened = string.Join("\n", Phone.Opened.Skip(before));
            Assert.Contains("launcher: https://www.swappaccess.com/register/with/partner", opened);
            Assert.Contains("launcher: https://play.google.com/store/apps/details?id=se.parkster.client.android", opened);
            Assert.Contains("browser: https://mysub.example/", opened);

            phone.Tap("READ MORE");
            phone.WaitFor("Park in the garage under Kista One.");
        }

        [Fact]
        public void ChargingMapShowsSectionsAndGaragePinsAndRefreshesToTheServersValues()
        {
            var phone = Parking();
            phone.Tap("PARKING AND CHARGING");

            // KI08 has one charger free of two, KI21 none: green and red areas, the camera on the campus.
            var screen = phone.WaitFor("<map @59.40354,17.9537 z16: KI08 1 free, KI18 2 free, KI21 0 free");
            Assert.Contains("areas: #FFC2E791, #FFC2E791, #FFE05E59", screen);

            AppSession.Admin(server, "charger/24b424cd-20a9-4b20-9200-08a2b4ef51e8", "{\"status\":\"Available\"}");
            phone.Tap("Update");
            phone.WaitFor("KI08 2 free");

            // The garage shows one pin per house: KI08's two levels have 5 + 18 free.
            phone.Tap("Garage");
            screen = phone.WaitFor("KI08 23 free, KI10 0 free>");
            Assert.DoesNotContain("areas", screen);
            AppSession.Admin(server, "parking/3", "{\"free\":4}");
            phone.Tap("pull");
            phone.WaitFor("z16: KI08 23 free, KI10 4 free>");

            phone.Tap("Charging stations");
            Assert.Contains("areas: #FFC2E791", phone.WaitFor("KI08 2 free"));
        }

        [Fact]
        public void TheGarageViewHidesTheChargingAreasAlsoWhenNoGaragePinsLoaded()
        {
            var phone = Parking();
            phone.Tap("PARKING AND CHARGING");
            phone.WaitFor("areas:");
            phone.Back();

            // The garage list is out of reach while the map opens (the chargers' address was taken on the first
            // visit): the charging areas show, and no garage pins.
            AppSession.Offline(server, () =>
            {
                phone.Tap("PARKING AND CHARGING");
                phone.WaitFor("areas:");
                phone.Tap("Garage");
                Assert.DoesNotContain("areas", phone.Screen);
            });
        }

        [Fact]
        public void ARefreshWithoutNetworkShowsTheErrorAndTheNextUpdateStillRefreshes()
        {
            var phone = Parking();
            phone.Tap("PARKING AND CHARGING");
            phone.WaitFor("z16: KI08 1 free");
            AppSession.Offline(server, () =>
            {
                phone.Tap("pull");
                phone.WaitFor("Sorry, something went wrong");
            });
            phone.Tap("OK");

            AppSession.Admin(server, "charger/24b424cd-20a9-4b20-9200-08a2b4ef51e8", "{\"status\":\"Available\"}");
            phone.Tap("Update");
            phone.WaitFor("KI08 2 free");
        }

        [Fact]
        public void ListsShowGaragesAndChargersGroupedWithTheirFreeCounts()
        {
            var phone = Parking();
            phone.Tap("PARKING AND CHARGING");
            phone.WaitFor("z16: KI08 1 free");

            // Chargers come sorted by section, one row per section with its charger count.
            phone.Tap(List);
            var screen = phone.WaitFor("== Charging stations ==");
            Assert.Contains("- KI04 Ute\n- Chargers\n   (1)\n  1 free\n- KI04-05", screen.Replace("\r", ""));
            Assert.Contains("- KI08\n- Chargers\n   (2)\n  1 free", screen.Replace("\r", ""));
            phone.Back();

            phone.Tap("Garage");
            phone.WaitFor("KI08 23 free");
            phone.Tap(List);
            screen = phone.WaitFor("== Garage ==").Replace("\r", "");
            Assert.Contains("- KI08\n- Level 1\n   (40)\n  5 free\n- Level 2\n   (30)\n  18 free\n- KI10\n- Outdoor", screen);
        }

        [Fact]
        public void FindParkingShowsTheGaragePinsAndSwitchesToTheChargingAreas()
        {
            var phone = Parking();
            phone.Tap("FIND PARKING");
            phone.WaitFor("<map @59.40354,17.9537 z16: KI08 23 free, KI10 0 free>");

            phone.Tap("Charging stations");
            Assert.Contains("areas: #FFC2E791, #FFC2E791, #FFE05E59", phone.WaitFor("z16: KI08 1 free, KI18 2 free, KI21 0 free"));
            phone.Tap("Garage");
            Assert.DoesNotContain("areas", phone.WaitFor("z16: KI08 23 free, KI10 0 free>"));
            phone.WaitFor("[ Charging stations ]");

            // A refresh without network shows the error instead of ending the app.
            AppSession.Offline(server, () =>
            {
                phone.Tap("Update");
                phone.WaitFor("Sorry, something went wrong");
            });
            phone.Tap("OK");
        }

        [Fact]
        public void CampusMapMarksThePositionOnlyOnTheCampusAndTogglesTheMenu()
        {
            // The stand-in first stands in central Stockholm, off the campus map: no marker.
            var phone = Kista();
            phone.Tap("More");
            phone.WaitFor("CHANGE SITE");
            phone.Tap("Map");

            // The menu shows at first and fades out; the Menu button brings it back.
            phone.WaitFor("[ Menu ]");
            for (var end = DateTime.UtcNow.AddSeconds(5); phone.Screen.Contains("Your position"); System.Threading.Thread.Sleep(100))
            {
                Assert.True(DateTime.UtcNow < end, "The menu stays open");
            }

            phone.Tap("Menu");
            Assert.DoesNotContain("You are here", phone.WaitFor("Your position on the campus"));
            phone.Back();

            Environment.SetEnvironmentVariable("DALNONO_POSITION", "59.4035,17.9537");
            try
            {
                phone.WaitFor("CHANGE SITE");
                phone.Tap("Map");
                phone.WaitFor("You are here");
            }
            finally
            {
                Environment.SetEnvironmentVariable("DALNONO_POSITION", null);
            }
        }

        private Phone Parking()
        {
            var phone = Kista();
            phone.Tap("Parking");
            return phone;
        }

        /// <summary>
        /// Signs in and changes the site to Kista One, whose portal has the parking and map modules.
        /// </summary>
        private Phone Kista()
        {
            var phone = AppSession.SignedIn(server);
            phone.WaitFor("| Deliveries |");
            phone.Tap("More");
            phone.WaitFor("CHANGE SITE");
            phone.Tap("CHANGE SITE");
            phone.WaitFor("Kista One");
            phone.Tap("Kista One");
            phone.Tap("SELECT");
            phone.WaitFor("| Parking |");
            return phone;
        }
    }
}
