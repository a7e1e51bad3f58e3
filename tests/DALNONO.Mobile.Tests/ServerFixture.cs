/*
 * Starts the replacement server in this process and points the app at it through environment
 * variables. It finds a free loopback port by binding a listener to port 0 and releasing it. It
 * then runs the Server assembly's entry point on a background thread with that address and polls
 * the root until it answers.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace DALNONO.Mobile.Tests
{
    /// <summary>
    /// The replacement server (stubs/Server), started once per test process on a free loopback port, with
    /// DALNONO_SERVER pointing the app at it and DALNONO_APPDATA at a fresh data folder (a first start).
    /// </summary>
    public class ServerFixture
    {
        /// <summary>
        /// The default Lazy mode runs Start once even when several test classes ask at the same
        /// time, and all fixture instances share the result. An exception thrown by Start is cached
        /// and rethrown on every later access.
        /// </summary>
        private static readonly Lazy<string> Started = new Lazy<string>(Start);

        public string Address => Started.Value;

        private static string Start()
        {
            // Port 0 lets the operating system choose the port. The listener is stopped right away
            // so the server can bind to the port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = Assembly.Load("Server").EntryPoint;
            // A background thread does not keep the test process alive after the tests end.
            new Thread(() => server.Invoke(null, new object[] { new[] { "--urls", address } })) { IsBackground = true }.Start();
            using (var http = new HttpClient())
            {
                // Polls every 100 ms and gives up after 30 seconds.
                for (var end = DateTime.UtcNow.AddSeconds(30); !Answers(http, address); Thread.Sleep(100))
                {
                    if (DateTime.UtcNow > end)
                    {
                        throw new TimeoutException("The replacement server did not start at " + address);
                    }
                }
            }

            Environment.SetEnvironmentVariable("DALNONO_SERVER", address);
            Environment.SetEnvironmentVariable("DALNONO_APPDATA", Path.Combine(Path.GetTempPath(), "dalnono-" + Guid.NewGuid().ToString("N")));
            return address;
        }

        private static bool Answers(HttpClient http, string address)
        {
            try
            {
                // Result wraps errors such as a refused connection in AggregateException, so a
                // server that is still starting counts as not answering.
                return http.GetAsync(address + "/").Result.IsSuccessStatusCode;
            }
            catch (AggregateException)
            {
                return false;
            }
        }
    }
}
