using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using Android;
using DALNONO.Mobile.Droid;
using Xunit;

// The app, its settings and the device are one per process, as on a phone: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DALNONO.Mobile.Tests
{
    /// <summary>
    /// Starts the app through MainActivity on the device, as after a new install, against the freshly seeded
    /// replacement server.
    /// </summary>
    public static class AppSession
    {
        public static Phone FirstStart(ServerFixture server)
        {
            Phone.Current?.Quit();
            Admin(server, "reset");
            Environment.SetEnvironmentVariable("DALNONO_APPDATA", Path.Combine(Path.GetTempPath(), "dalnono-" + Guid.NewGuid().ToString("N")));
            return Phone.Start(typeof(MainActivity).Assembly);
        }

        /// <summary>
        /// Signs in with the work e-mail of the seed's account (the test user unless named), skips the welcome
        /// slides and waits for the home screen's tab bar.
        /// </summary>
        public static Phone SignedIn(ServerFixture server, string account = null)
        {
            var phone = FirstStart(server);
            if (account != null)
            {
                Admin(server, "signin/" + Uri.EscapeDataString(account));
            }

            phone.WaitFor("USE WORK EMAIL");
            phone.Tap("USE WORK EMAIL");
            for (var end = DateTime.UtcNow.AddSeconds(30); !phone.Screen.Contains("tabs:"); Thread.Sleep(100))
            {
                if (phone.Screen.Contains("Show me around"))
                {
                    phone.Tap("Skip");
                }

                Assert.True(DateTime.UtcNow < end, phone.Screen);
            }

            return phone;
        }

        /// <summary>
        /// Runs action with the network down: backend addresses the app resolves meanwhile lead to a closed port.
        /// </summary>
        public static void Offline(ServerFixture server, Action action)
        {
            Environment.SetEnvironmentVariable("DALNONO_SERVER", "http://127.0.0.1:1");
            try
            {
                action();
            }
            finally
            {
                Environment.SetEnvironmentVariable("DALNONO_SERVER", server.Address);
            }
        }

        /// <summary>
        /// Posts to the replacement server's admin route /_admin/{path}, with a JSON body if given.
        /// </summary>
        public static string Admin(ServerFixture server, string path, string json = null)
        {
            using (var http = new HttpClient())
            {
                var content = json == null ? null : new StringContent(json, Encoding.UTF8, "application/json");
                var response = http.PostAsync(server.Address + "/_admin/" + path, content).Result;
                response.EnsureSuccessStatusCode();
                return response.Content.ReadAsStringAsync().Result;
            }
        }
    }
}
