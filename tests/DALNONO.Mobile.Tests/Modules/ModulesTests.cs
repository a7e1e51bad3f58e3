/*
 * Walks the Kista One portal's modules on a signed-in Phone. Open signs in, switches the site,
 * shows the More tab and taps the module, optionally after an admin call that changes the server's
 * behaviour. More taps the tab again when the tab bar falls back to Home. Opened counts the static
 * Phone.Opened log before a tap and waits for a new entry, so tests can assert which browser or
 * launcher URL the app handed to the system. Some expected texts depend on the current weekday and
 * time.
 */
using System;
using System.Linq;
using System.Threading;
using Android;
using Xunit;

namespace DALNONO.Mobile.Tests.Modules
{
    /// <summary>
    /// The Kista One portal's modules on the device: FAQ, contacts, lunch, knowledge guides, Weorder and web pages.
    /// </summary>
    public class ModulesTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Indexed by DayOfWeek, Sunday first, to match the Swedish day labels the lunch page
        /// shows.
        /// </summary>
        private static readonly string[] SwedishDays = { "Söndag", "Måndag", "Tisdag", "Onsdag", "Torsdag", "Fredag", "Lördag" };

        private readonly ServerFixture server;

        public ModulesTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void FaqShowsTheCategoriesTheQuestionsOfOneAndExpandsAnAnswer()
        {
            var phone = Open("FAQ");
            phone.WaitFor("IT");
            phone.Tap("Access");
            // Choosing the Access category lists only that category's questions.
            Assert.DoesNotContain("guest Wi-Fi", phone.WaitFor("Can I enter on weekends?"));
            phone.Tap("How do I get a visitor badge?");
            phone.WaitFor("Ask the service desk on floor 1.");
        }

        [Fact]
        public void ContactsShowDesksOpenOrClosedNowWithTheirHoursAndPersonsAndCallOrMail()
        {
            var phone = Open("Contacts");
            var now = DateTime.Now;
            // The reception counts as open on weekdays from 07:30 up to but not including 17:00;
            // for example, Friday 16:59 expects Open and 17:00 expects Closed.
            var open = now.DayOfWeek != DayOfWeek.Saturday && now.DayOfWeek != DayOfWeek.Sunday && now.TimeOfDay >= new TimeSpan(7, 30, 0) && now.TimeOfDay < new TimeSpan(17, 0, 0);
            var screen = phone.WaitFor("Sara Site");
            Assert.Matches("Reception, floor 1\\W+" + (open ? "Open" : "Closed") + "\\s", screen);
            Assert.Matches("around the clock\\W+Open\\W+Today 00:00 - 24:00", screen);
            // Other days' hours stay hidden until the today row is tapped.
            Assert.DoesNotContain("Wednesday", screen);

            phone.Tap("Today 00:00 - 24:00");
            phone.WaitFor("Wednesday");
            // A phone number opens the launcher with tel:, and an e-mail address opens it with
            // mailto:.
            Assert.Contains("launcher: tel:+4681234599", Opened(phone, "+4681234599"));
            Assert.Contains("launcher: mailto:sara.site@workplace.example", Opened(phone, "sara.site@workplace.example"));
        }

        [Fact]
        public void LunchShowsTheWeekWithTodaySelectedInTheChosenLanguageAndOpensTheRestaurantPage()
        {
            var phone = Open("Lunch");
            // Today's tab is selected on arrival and shown in brackets with its Swedish day name.
            phone.WaitFor("[" + SwedishDays[(int)DateTime.Now.DayOfWeek] + "]");
            phone.Tap("Tisdag");
            var screen = phone.WaitFor("Fisksoppa");
            Assert.Contains("Salladsbuffé", screen);
            Assert.DoesNotContain("Köttbullar", screen);

            phone.Tap("Search");
            // Switching the language to English renames the days.
            phone.Tap("en");
            phone.WaitFor("[" + DateTime.Now.DayOfWeek + "]");
            phone.Tap("Monday");
            Assert.Contains("Veggie balls", phone.WaitFor("Meatballs"));
            phone.Tap("Restaurant Kista");
            phone.WaitFor("Lunch 11:00-14:00 on floor 2.");

            // The language chosen by hand stands on the next visit.
            phone.Back();
            phone.WaitFor("[Monday]");
            phone.Back();
            phone.WaitFor("CHANGE SITE");
            phone.Tap("Lunch");
            // Returning to Lunch keeps English: today's tab has its English name.
            phone.WaitFor("[" + DateTime.Now.DayOfWeek + "]");
        }

        [Fact]
        public void KnowledgeListsTheGuidesRefreshesAndOpensAGuideWithTheAssistantsCookie()
        {
            var phone = Open("Knowledge");
            phone.WaitFor("Book a meeting room");
            // Adds a guide on the server, which pulling to refresh must then show.
            AppSession.Admin(server, "guides", "{\"summary\":\"Print from any floor\",\"fullURL\":\"https://smartassistant.example/guides/2\",\"name\":\"Printing\",\"id\":2,\"keywords\":[]}");
            phone.Tap("pull");
            phone.WaitFor("Print from any floor");

            // The guide page answers with its title only to the cookie the assistant gave for the third-party token.
            phone.Tap("Room booking");
            phone.WaitFor("<web: Room booking>");
        }

        [Fact]
        public void AGuideOpenedWithoutNetworkSaysSomethingWentWrongAndStaysOnTheList()
        {
            var phone = Open("Knowledge");
            phone.WaitFor("Room booking");
            // The tap and the wait for the error run inside AppSession.Offline; the alert is
            // dismissed after it returns.
            AppSession.Offline(server, () =>
            {
                phone.Tap("Room booking");
                phone.WaitFor("Something went wrong, please try again");
            });
            phone.Tap("OK");
            // After OK, the guide list stays and no web page has been opened.
            Assert.DoesNotContain("<web:", phone.WaitFor("Book a meeting room"));
        }

        [Fact]
        public void WeorderShowsATimeOfDayPromptAndOrderOpensThePortalsLink()
        {
            var phone = Open("Order");
            var screen = phone.WaitFor("[ Order ]");
            // The prompt depends on the time of day, so any one of the three is accepted.
            Assert.Contains(new[] { "coffee & breakfast?", "Looking for lunch?", "Looking for dinner?" }, p => screen.Contains(p));
            Assert.Contains("browser: https://serviceportal.example/weorder", Opened(phone, "Order"));
        }

        [Fact]
        public void APageModuleLoadsWithTheUserDataAndSendsFilesMailAndPhoneLinksToTheSystemAndPagesToANewPage()
        {
            var phone = Open("House rules");
            phone.WaitFor("Welcome Test User!");
            // Tel, mailto and file links in the page go to the system launcher, and the file link
            // gets an apikey query.
            Assert.Contains("launcher: tel:+4681234500", Opened(phone, "Call the service desk"));
            Assert.Contains("launcher: mailto:desk@kista.example", Opened(phone, "Mail the service desk"));
            Assert.Contains("launcher: https://serviceportal.example/files/house-rules.pdf?apikey=", Opened(phone, "House rules as PDF"));
            // A link to another page opens it as a new page, which Back leaves.
            phone.Tap("Parking rules");
            phone.WaitFor("Park in the marked bays");
            phone.Back();
            phone.WaitFor("Welcome Test User!");
            phone.Back();

            // A module marked for the system browser opens there, with the user data.
            var opened = Opened(phone, "Intranet");
            Assert.Contains("browser: https://serviceportal.example/pages/intranet?apikey=", opened);
            // The user's e-mail is URL-encoded in the query, with @ written as %40.
            Assert.Contains("&email=test.user%40workplace.example&name=Test", opened);
        }

        [Fact]
        public void ContactsAreThoseOfTheSelectedSite()
        {
            var phone = Open("Contacts");
            phone.WaitFor("Sara Site");
            phone.Back();
            phone.Tap("CHANGE SITE");
            // After the switch to another site, Contacts shows that site's desks and none of Kista
            // One's.
            phone.WaitFor("Solna Strand");
            phone.Tap("Solna Strand");
            phone.Tap("SELECT");
            phone.WaitFor("| FAQ | Contacts |");
            phone.Tap("Contacts");
            Assert.DoesNotContain("Sara Site", phone.WaitFor("Solna reception"));
        }

        [Fact]
        public void KnowledgeWithoutAValidAssistantTokenSaysSomethingWentWrongAndGoesBack()
        {
            // Tokens issued from now on expire at once: the third-party token is refused by the guides.
            var phone = Open("Knowledge", "token-lifetime/0");
            phone.WaitFor("Something went wrong, please try again");
            phone.Tap("OK");
            // The error sends the app back to More and leaves no guide list behind.
            Assert.DoesNotContain("Room booking", phone.WaitFor("CHANGE SITE"));
        }

        /// <summary>
        /// Signs in, changes the site to Kista One and opens a module from More (after an admin call, if given).
        /// </summary>
        private Phone Open(string module, string admin = null)
        {
            var phone = AppSession.SignedIn(server);
            More(phone, "CHANGE SITE");
            phone.Tap("CHANGE SITE");
            phone.WaitFor("Kista One");
            phone.Tap("Kista One");
            phone.Tap("SELECT");
            // Waits for the Kista One module tab bar before looking for the module.
            phone.WaitFor("| Meeting rooms |");
            More(phone, "Bike service");
            if (admin != null)
            {
                AppSession.Admin(server, admin);
            }

            phone.Tap(module);
            return phone;
        }

        /// <summary>
        /// Shows the More tab, again if a late rebuild of the tab bar went back to Home.
        /// </summary>
        private static void More(Phone phone, string text)
        {
            // Each attempt gives the tab 3 seconds; the when filter catches the first three
            // timeouts and lets the fourth propagate.
            for (var i = 0; ; i++)
            {
                phone.Tap("More");
                try
                {
                    phone.WaitFor(text, TimeSpan.FromSeconds(3));
                    return;
                }
                catch (TimeoutException) when (i < 3)
                {
                }
            }
        }

        /// <summary>
        /// Taps text and returns what the app then opened on the device (browser, launcher...).
        /// </summary>
        private static string Opened(Phone phone, string text)
        {
            // Phone.Opened is static and shared across phones in the process, so only entries
            // added after this count are new.
            var before = Phone.Opened.Count;
            phone.Tap(text);
            for (var end = DateTime.UtcNow.AddSeconds(10); Phone.Opened.Count == before; Thread.Sleep(100))
            {
                Assert.True(DateTime.UtcNow < end, "Nothing opened by " + text + " on:\n" + phone.Screen);
            }

            // Returns the newest entry, so if the tap opened several entries, the earlier ones are
            // ignored.
            return Phone.Opened.Last();
        }
    }
}
