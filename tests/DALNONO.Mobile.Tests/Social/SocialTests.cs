/*
 * Exercises team updates, comments, likes, My team and profiles on the signed-in device against
 * the replacement server's store. Tests change the store through the API and store paths with Post
 * and Send, read the whole store back with State, and wait with Until. Until polls both the phone
 * screen and the store because the app updates asynchronously. The signed-in user is u100, whose
 * store user is fb-u100. The seeded update "-seed-update-0001" is addressed to that user and
 * starts with one like and no comments.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Android;
using Xunit;

namespace DALNONO.Mobile.Tests.Social
{
    /// <summary>
    /// Team updates (feed, compose, comments, likes, edit/delete), my team and profiles on the device against the
    /// replacement server's store.
    /// </summary>
    public class SocialTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// The seeded update's text, used to recognise it in the feed and to wait for the feed to
        /// load.
        /// </summary>
        private const string Seeded = "Welcome to the team feed!";
        private readonly ServerFixture server;

        public SocialTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void TheFeedShowsUpdatesAddressedToTheUserNewestFirstWithTheirCounts()
        {
            var phone = AppSession.SignedIn(server);
            Post("u101", "Maria Manager", "Planning at ten", "u100");
            Post("u101", "Maria Manager", "Only for Sara", "u102");

            var screen = phone.WaitFor("Planning at ten");
            // Newer updates appear above the seeded one, and the author's name appears above the
            // text.
            Assert.True(screen.IndexOf("Planning at ten") < screen.IndexOf(Seeded), screen);
            Assert.True(screen.IndexOf("Maria Manager") < screen.IndexOf("Planning at ten"), screen);
            // Carriage returns are removed so the rows compare with plain newlines. The seeded
            // update shows one like and zero comments.
            Assert.Contains(Seeded + "\nLike\n1 likes\n0 comments", screen.Replace("\r", ""));
            // An update shared only with u102 does not reach u100's feed.
            Assert.DoesNotContain("Only for Sara", screen);
        }

        [Fact]
        public void ComposingAPhotoUpdateForTheTeamPutsItInTheirFeeds()
        {
            var phone = AppSession.SignedIn(server);
            phone.WaitFor(Seeded);
            // This icon opens the composer whose field takes the update text.
            phone.Tap("\uE150");
            phone.Type("What do you want to share?", "Cake in the kitchen");

            // No recipient chosen: Publish does nothing.
            Assert.Contains("nothing happens", phone.Tap("Publish"));
            phone.Tap("Pick photo");
            phone.Tap("Add people to share with");

            // The peers load first; the team replaces them once chosen.
            phone.WaitFor("Pelle Peer");
            phone.Tap("Team");
            // The recipient list changes asynchronously, so Until polls until the team is shown
            // and the peers are gone.
            Until(() => phone.Screen.Contains("Ida Intern") && !phone.Screen.Contains("Pelle Peer"), phone);
            phone.Tap("OK");
            // Choosing the whole team counts as one selection.
            phone.WaitFor("Team (1 selected)");
            phone.Tap("Publish");

            // The compose page's own field shows the text too: wait for the update on the server.
            Until(() => State()["updates"].AsObject().Any(u => (string)u.Value["mainText"] == "Cake in the kitchen"), phone);
            // After the wait there must be exactly one update with this text, or Single throws.
            var update = State()["updates"].AsObject().Single(u => (string)u.Value["mainText"] == "Cake in the kitchen");
            // The picked photo is stored under the author's storage path.
            Assert.Contains("/storage/user/fb-u100/image/", (string)update.Value["firebaseImage"]);
            // The update id is linked under the team member's store user, which is how it reaches
            // that member's feed.
            Assert.NotNull(State()["users"]["fb-u104"]["updates"][update.Key]);
        }

        [Fact]
        public void AnOpenedUpdateIsMarkedSeenAndTakesAndDeletesOwnComments()
        {
            var phone = AppSession.SignedIn(server);
            phone.WaitFor(Seeded);
            phone.Tap(Seeded);
            phone.Type("Write your comment", "Thanks Maria");
            phone.Tap("\uE163");
            phone.WaitFor("Thanks Maria");
            phone.WaitFor("1 comments");
            // Opening the update records u100 in its seenBy map. The ?. avoids a null access while
            // seenBy is still missing.
            Until(() => State()["updates"]["-seed-update-0001"]["seenBy"]?["u100"] != null, phone);

            // The icon opens the menu for the user's own comment.
            phone.Tap("\uE5D3");
            phone.Tap("Delete comment");
            phone.WaitFor("0 comments");
            // Deleting the only comment removes both the comments node and the update's
            // commentRelations. The loop also waits until the comment text leaves the screen.
            Until(() => State()["comments"] == null && State()["updates"]["-seed-update-0001"]["commentRelations"] == null && !phone.Screen.Contains("Thanks Maria"), phone);
        }

        [Fact]
        public void LikingShowsTheUserAmongWhoLikedAndSeenByListsTheRecipients()
        {
            var phone = AppSession.SignedIn(server);
            phone.WaitFor(Seeded);
            phone.Tap("Like");
            // The seeded update starts with one like, so liking it makes two. The list then names
            // both Test User and Sara Site.
            phone.WaitFor("2 likes");
            phone.Tap("2 likes");
            var likes = phone.WaitFor("Test User");
            Assert.Contains("Sara Site", likes);
            phone.Back();
            phone.Tap("Unlike");
            phone.WaitFor("1 likes");
            // Unliking the user's only liked update removes the likedUpdates node entirely.
            Until(() => State()["users"]["fb-u100"]["likedUpdates"] == null, phone);

            phone.Tap("Seen by");
            Assert.Contains("Maria Manager", phone.WaitFor("Pelle Peer"));

            // A changed filter searches all recipients, not only the earlier matches.
            phone.Type("Filter list of recipients", "Maria");
            // Waits until the first filter has hidden Pelle Peer before typing the second filter.
            Until(() => !phone.Screen.Contains("Pelle Peer"), phone);
            phone.Type("Filter list of recipients", "Pelle");
            phone.WaitFor("Pelle Peer");
        }

        [Fact]
        public void TheAuthorEditsAndDeletesTheirOwnUpdate()
        {
            var phone = AppSession.SignedIn(server);
            // Post returns the response body, which is used as the update's key in the store.
            var id = Post("u100", "Test User", "Draft text", "u101");
            phone.WaitFor("Draft text");
            phone.Tap("Draft text");
            phone.Tap("\uE5D3");
            phone.Tap("Edit");
            phone.Type("What do you want to share?", "Final text");
            phone.Tap("Publish");
            // The composer's "[ Publish ]" disappearing shows that the edit was saved and the
            // composer closed.
            Until(() => phone.Screen.Contains("Final text") && !phone.Screen.Contains("[ Publish ]"), phone);

            phone.Tap("\uE5D3");
            phone.Tap("Delete");
            // The second Delete confirms the first one in a dialog.
            phone.Tap("Delete");

            // The update's own page is left for the feed.
            Until(() => State()["updates"][id]?["mainText"] == null && !phone.Screen.Contains("Final text") && !phone.Screen.Contains("Write your comment"), phone);
            phone.WaitFor(Seeded);
        }

        [Fact]
        public void MyTeamGroupsTheTeamShowsBirthdaysCallsAndAddsAndRemovesAColleague()
        {
            var phone = AppSession.SignedIn(server);
            phone.WaitFor("| My team");
            phone.Tap("My team");
            var screen = phone.WaitFor("Direct reports");
            // The screen lists each group heading followed by its "- " rows.
            Assert.True(screen.IndexOf("Manager\n- Maria Manager") >= 0 && screen.IndexOf("Colleagues\n- Sara Site") >= 0, screen);
            phone.Tap("\uE0CB");
            // Contains is used here because Phone.Opened also holds launches from earlier tests.
            Assert.Contains("launcher: sms:+46702223344", Phone.Opened);
            phone.Tap("BIRTHDAYS");
            phone.WaitFor("1 September");
            phone.Tap("TEAM");

            phone.Tap("\uE145");
            phone.Type("Start writing a name", "Carl");
            phone.WaitFor("Carl Chief");
            phone.Tap("Carl Chief");
            phone.Tap("NEXT");
            Until(() => phone.Screen.Contains("Direct reports") && phone.Screen.Contains("Carl Chief"), phone);
            // A colleague added by hand is stored as the single dashedTeamMembers entry, with
            // notActive set to the JSON value true.
            Assert.Equal("true", State()["users"]["fb-u100"]["dashedTeamMembers"].AsObject().Single().Value["notActive"].ToJsonString());
            phone.Tap("\uE5D4");
            phone.Tap("Remove");
            // Removing that colleague deletes the dashedTeamMembers node.
            Until(() => !phone.Screen.Contains("Carl Chief") && State()["users"]["fb-u100"]["dashedTeamMembers"] == null, phone);
        }

        [Fact]
        public void ATeamRowOpensTheColleaguesProfileWithMail()
        {
            var phone = AppSession.SignedIn(server);
            phone.WaitFor("| My team");
            phone.Tap("My team");
            phone.WaitFor("Sara Site");
            phone.Tap("Sara Site");
            phone.WaitFor("sara.site@workplace.example");
            phone.Tap("\uE0BE");
            Assert.Contains("launcher: mailto:sara.site@workplace.example", Phone.Opened);
        }

        [Fact]
        public void AManagerWithAnEmptyFeedStillSeesTheNamesOfTheirRecipients()
        {
            // The CEO has no store user yet, so no feed: signed in by hand after giving the guest that directory id.
            var phone = AppSession.FirstStart(server);
            // The path holds the account id auth0|guest with its bar URL-escaped. The account is
            // given directory id u105 and one portal before the sign-in is completed.
            AppSession.Admin(server, "account/auth0%7Cguest", "{\"idStoreId\":\"u105\",\"obterex_user\":true,\"portals\":[\"COORMW-GENERAL\"]}");
            AppSession.Admin(server, "signin/auth0%7Cguest");
            phone.WaitFor("USE WORK EMAIL");
            phone.Tap("USE WORK EMAIL");
            // Waits up to 30 seconds because the sign-in runs during first start.
            phone.WaitFor("Show me around", TimeSpan.FromSeconds(30));
            phone.Tap("Skip");
            phone.WaitFor("Company results Q1");
            phone.Tap("\uE150");
            phone.Tap("Add people to share with");
            phone.Tap("Team");
            phone.WaitFor("Maria Manager");
        }

        [Fact]
        public void TheRecipientsHelpStaysOpenWhenItsHeaderIsTappedTwiceQuickly()
        {
            var phone = AppSession.SignedIn(server);
            phone.WaitFor(Seeded);
            phone.Tap("\uE150");
            phone.Tap("Add people to share with");
            phone.WaitFor("Your manager");
            // Two quick taps on the header must not leave the help closed.
            phone.Tap("Who will recieve my update?");
            phone.Tap("Who will recieve my update?");
            // Waits a second so that a delayed toggle would show before the check.
            Thread.Sleep(1000);
            Assert.Contains("Your manager", phone.Screen);
        }

        [Fact]
        public void ANewCommentKeepsEachEarlierCommentOnceAndAnUpdateDeletedElsewhereLeavesTheFeed()
        {
            var phone = AppSession.SignedIn(server);
            phone.WaitFor(Seeded);
            phone.Tap(Seeded);
            phone.Type("Write your comment", "Only once");
            phone.Tap("\uE163");
            phone.WaitFor("Only once");
            phone.Type("Write your comment", "Second");
            phone.Tap("\uE163");
            var screen = phone.WaitFor("2 comments");
            // The assignment inside the lambda keeps the last polled screen for the next
            // assertion.
            Until(() => (screen = phone.Screen).Contains("Second") && !screen.Contains("Loading..."), phone);
            // Equal first and last indexes mean the earlier comment is not repeated.
            Assert.Equal(screen.IndexOf("Only once"), screen.LastIndexOf("Only once"));

            phone.Back();
            // Deletes the update directly in the store, as another client would, while the feed is
            // open.
            Send(HttpMethod.Delete, "/workplace-firebase.example/db/updates/-seed-update-0001.json", null);
            // The feed drops the update, and the user's link to it is kept but flagged deleted.
            Until(() => !phone.Screen.Contains(Seeded) && (bool)State()["users"]["fb-u100"]["updates"]["-seed-update-0001"]["deleted"], phone);
        }

        /// <summary>
        /// Builds the body the update API takes. The store user id is "fb-" plus the directory id,
        /// and shareTo maps the single recipient to true.
        /// </summary>
        private string Post(string author, string name, string text, string recipient)
        {
            return Send(HttpMethod.Post, "/apimanagement.example/peopleatcoor/update", new JsonObject
            {
                ["updateMainText"] = text, ["authorName"] = name, ["idStoreAuthorId"] = author, ["firebaseUserId"] = "fb-" + author,
                ["updateSource"] = "MobileApp", ["shareTo"] = new JsonObject { [recipient] = true }
            }.ToJsonString());
        }

        /// <summary>
        /// A null json sends no body, as with the Delete call. Failures surface as exceptions from
        /// EnsureSuccessStatusCode or from the blocking Result.
        /// </summary>
        private string Send(HttpMethod method, string path, string json)
        {
            using (var http = new HttpClient())
            {
                var request = new HttpRequestMessage(method, server.Address + path);
                request.Content = json == null ? null : new StringContent(json, Encoding.UTF8, "application/json");
                var response = http.SendAsync(request).Result;
                response.EnsureSuccessStatusCode();
                return response.Content.ReadAsStringAsync().Result;
            }
        }

        /// <summary>
        /// Reads the whole server state on each call and keeps only its store part. A missing key
        /// reads as null, so a chain of indexers needs ?. past any node that may be absent.
        /// </summary>
        private JsonNode State()
        {
            using (var http = new HttpClient())
            {
                return JsonNode.Parse(http.GetStringAsync(server.Address + "/_admin/state").Result)["store"];
            }
        }

        /// <summary>
        /// Checks the condition every 200 ms for up to 15 seconds. On a timeout, the failure
        /// message includes the current screen.
        /// </summary>
        private static void Until(Func<bool> condition, Phone phone)
        {
            for (var end = DateTime.UtcNow.AddSeconds(15); !condition(); Thread.Sleep(200))
            {
                Assert.True(DateTime.UtcNow < end, "condition not met in time on:\n" + phone.Screen);
            }
        }
    }
}
