/*
 * Exercises the Android head through a Phone from AppSession: push registration, incoming pushes
 * turned into notifications, notification intents, video playback and custom renderers. Send first
 * waits for Registered, so the server has a device to address. It then takes the messages returned
 * by the admin push call and replays those meant for this phone through Phone.Push. Find searches
 * the logical trees of the main page and every modal page for live Xamarin.Forms elements, which
 * the tests inspect on the UI thread through phone.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using Android;
using Android.App;
using Android.Content;
using DALNONO.Mobile.Controls;
using DALNONO.Mobile.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace DALNONO.Mobile.Tests.Droid
{
    /// <summary>
    /// The Android head's push, notification, video and renderer jobs, through MainActivity on the device.
    /// </summary>
    public class DroidTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Push data naming an update by its id; tests splice it in as the data object of the admin
        /// push body.
        /// </summary>
        private const string Update = "{\"notificationType\":\"update\",\"updateid\":\"-seed-update-0001\"}";
        private readonly ServerFixture server;

        public DroidTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void PushRegistrationAfterSignInReachesTheServerWithThePortal()
        {
            var phone = AppSession.SignedIn(server);

            var registration = Registered(phone);
            // The registration is tagged with the portal code and carries the signed-in user's id.
            Assert.Equal("COORMW-GENERAL", (string)registration["tags"][0]);
            Assert.Equal("auth0|test-user", (string)registration["user"]);
        }

        [Fact]
        public void AServerMessageIsPostedAsANotificationWithItsTitleTextAndData()
        {
            var phone = Send(AppSession.SignedIn(server), "\"title\":\"New update\",\"body\":\"Maria posted\",\"data\":" + Update);

            var posted = phone.Notifications.Single();
            // A posted notification renders as "title: body", and the update id from the data
            // travels as an extra on its content intent.
            Assert.Equal("New update: Maria posted", posted.ToString());
            Assert.Equal("-seed-update-0001", posted.ContentIntent.Intent.GetStringExtra("updateid"));
            // A second push with no title or body still leaves exactly one notification, and it
            // shows placeholder text for both.
            Send(phone, "\"data\":" + Update);
            Assert.Equal("No title: No body", phone.Notifications.Single().ToString());
        }

        [Fact]
        public void OpeningTheAppFromTheNotificationShowsTheUpdateItNames()
        {
            var phone = Send(AppSession.SignedIn(server), "\"title\":\"New update\",\"data\":" + Update);

            phone.Notifications.Single().ContentIntent.Send();
            phone.WaitFor("== Update ==");
            // After Quit, the same intent must start the app again and reach the update, so the
            // wait is allowed 40 seconds.
            phone.Quit();
            phone.Notifications.Single().ContentIntent.Send();
            Assert.Contains("Welcome to the team feed!", phone.WaitFor("== Update ==", TimeSpan.FromSeconds(40)));
        }

        [Fact]
        public void ANotificationOpensThePortalModuleOfItsTypeAndOneWithoutATypeOpensNothing()
        {
            var phone = Send(AppSession.SignedIn(server), "\"title\":\"Parcel\",\"data\":{\"notificationType\":\"deliveries\"}");

            phone.Notifications.Single().ContentIntent.Send();
            // A notification typed deliveries opens a module page, recognised by a header starting
            // with "< ==".
            Assert.StartsWith("< ==", phone.WaitFor("< =="));
            phone.Back();
            Send(phone, "\"title\":\"Hello\",\"data\":{\"updateid\":\"-seed-update-0001\"}").Notifications.Single().ContentIntent.Send();
            // A notification with data but no notificationType must leave Home in front; the
            // two-second pause gives any navigation time to happen.
            Thread.Sleep(2000);
            Assert.StartsWith("== Home ==", phone.Screen);
        }

        [Fact]
        public void AVideoInAnUpdatePlaysTogglesFullScreenAndAVideoUrlOpensTheVideoActivity()
        {
            var phone = AppSession.SignedIn(server);
            // Writing a video URL into the update's database path makes the update card show a
            // paused player.
            Store("updates/-seed-update-0001/firebaseVideo", "\"https://videos.example/clip.mp4\"");

            phone.WaitFor("<video: https://videos.example/clip.mp4 (paused)>", TimeSpan.FromSeconds(30));
            phone.Tap("play");
            phone.WaitFor("(playing)");
            // The player's button moves the still-playing video into a dialog, and Back closes
            // that dialog.
            phone.Tap("button");
            Assert.Contains("+-- dialog --\n<video: https://videos.example/clip.mp4 (playing)>", phone.Screen.Replace("\r", ""));
            phone.Back();
            Assert.DoesNotContain("+-- dialog --", phone.Screen);

            // Starts VideoActivity directly with a url extra on the UI thread; the 0 is returned
            // only because Run expects a result.
            phone.Run(() => { phone.Activity.StartActivity(new Intent(phone.Activity, typeof(VideoActivity)).PutExtra("url", "https://videos.example/a.mp4")); return 0; });
            Assert.Contains("<video: https://videos.example/a.mp4 (playing)>", phone.WaitFor("== VideoActivity =="));
            phone.Tap("ic_close");
            phone.WaitFor("== Home ==");
        }

        [Fact]
        public void TheRenderersAttachToTheirElementsAndDoTheirWork()
        {
            var phone = AppSession.SignedIn(server);
            phone.WaitFor("Welcome to the team feed!");
            // The list is captured now so that its private hasScrolled flag can be read by
            // reflection after the article has opened.
            var list = phone.Run(() => Find<WidgetList>());
            // The web is out of reach (the stand-in's web is the server) while the article loads.
            Environment.SetEnvironmentVariable("DALNONO_SERVER", "http://127.0.0.1:9");
            // The server address is restored in finally, so later tests in the process reach the
            // fixture again even if the wait times out.
            try
            {
                phone.Tap("READ MORE");
                phone.WaitFor("Contents could not be loaded");
            }
            finally
            {
                Environment.SetEnvironmentVariable("DALNONO_SERVER", server.Address);
            }

            Assert.True((bool)typeof(WidgetList).GetField("hasScrolled", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(list));
            // The web view renderer enables built-in zoom on the native control, and the element
            // ends up with a StopBrowser value.
            Assert.True(phone.Run(() => ((WebViewRenderer)Platform.GetRenderer(Find<ExtendedWebView>())).Control.Settings.BuiltInZoomControls));
            Assert.NotNull(phone.Run(() => Find<ExtendedWebView>().StopBrowser));

            phone.Back();
            phone.Tap("\uE150");
            phone.WaitFor("What do you want to share?");
            var editor = phone.Run(() => Find<MyEditor>());
            Assert.Equal(Android.Views.InputMethods.ImeAction.Done, phone.Run(() => ((EditorRenderer)Platform.GetRenderer(editor)).Control.ImeOptions));
            // Setting KeepFocuse on the editor must not set MainActivity.KeepFocuse.
            phone.Run(() => editor.KeepFocuse = true);
            Assert.False(MainActivity.KeepFocuse);

            phone.Back();
            phone.Tap("Welcome to the team feed!");
            phone.WaitFor("{Write your comment: }");
            // This Canvas records each paint in Painted; a fresh gradient-stack renderer is
            // created and drawn onto it.
            var canvas = new Android.Graphics.Canvas(null);
            phone.Run(() => { ((Android.Views.ViewGroup)Platform.CreateRendererWithContext(Find<GradientColorStack>(), phone.Activity)).Draw(canvas); return 0; });
            var colors = ((Android.Graphics.LinearGradient)canvas.Painted.Single().Shader).Colors;
            // Each shader colour is formatted as #AARRGGBB so it can be compared as text.
            Assert.Equal(new[] { "#FFFFFFFF", "#FFEBEBE6" }, colors.Select(c => $"#{c.A:X2}{c.R:X2}{c.G:X2}{c.B:X2}"));
        }

        /// <summary>
        /// Waits for the phone's push registration for the portal on the server (the app registers again on each portal
        /// load; an app quit earlier in this process may still register the phone's token before a portal is chosen).
        /// </summary>
        private JsonNode Registered(Phone phone)
        {
            // Polls every 200 ms for 20 seconds; the ?[0] guard skips registrations without tags,
            // and on timeout it throws instead of returning null.
            for (var end = DateTime.UtcNow.AddSeconds(20); ; Thread.Sleep(200))
            {
                var found = JsonNode.Parse(Http().GetStringAsync(server.Address + "/_admin/state").Result)["pushRegistrations"].AsArray()
                    .FirstOrDefault(r => (string)r["handle"] == phone.PushToken && (string)r["tags"]?[0] == "COORMW-GENERAL");
                if (found != null || DateTime.UtcNow > end)
                {
                    return found ?? throw new TimeoutException("No push registration for " + phone.PushToken);
                }
            }
        }

        /// <summary>
        /// Asks the server to send a push to the portal's devices and hands those for this phone to it.
        /// </summary>
        private Phone Send(Phone phone, string message)
        {
            Registered(phone);
            foreach (var m in JsonNode.Parse(AppSession.Admin(server, "push", "{\"portal\":\"COORMW-GENERAL\"," + message + "}")).AsArray()
                .Where(m => (string)m["to"] == phone.PushToken))
            {
                // Each message's data object is flattened to a string dictionary before it is
                // handed to the phone with its title and body.
                phone.Push(m["data"].AsObject().ToDictionary(d => d.Key, d => (string)d.Value), (string)m["title"], (string)m["body"]);
            }

            return phone;
        }

        /// <summary>
        /// Writes JSON with PUT at a path under the server's database endpoint and throws if the
        /// server rejects it.
        /// </summary>
        private void Store(string path, string json) =>
            Http().PutAsync(server.Address + "/workplace-firebase.example/db/" + path + ".json", new StringContent(json)).Result.EnsureSuccessStatusCode();

        private static HttpClient Http() => new HttpClient();

        /// <summary>
        /// The last element of type T in the app's pages (pushed pages come last).
        /// </summary>
        private static T Find<T>()
            where T : Element
        {
            // All yields an element and then, depth first, every logical child below it.
            IEnumerable<Element> All(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(All));
            var main = Xamarin.Forms.Application.Current.MainPage;
            // Last throws if no element of type T is found on any page.
            return main.Navigation.ModalStack.Prepend(main).SelectMany(All).OfType<T>().Last();
        }
    }
}
