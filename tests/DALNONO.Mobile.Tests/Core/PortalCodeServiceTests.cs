using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest;
using DALNONO.Mobile.Core.Services;
using Xunit;

namespace DALNONO.Mobile.Tests.Core
{
    /// <summary>
    /// Changes DALNONO_SERVER, so it runs alone.
    /// </summary>
    [CollectionDefinition("Backend address", DisableParallelization = true)]
    public class BackendAddressCollection
    {
    }

    [Collection("Backend address")]
    public class PortalCodeServiceTests
    {
        [Fact]
        public async Task OnboardingCodeLooksUpItsOwnPortalsOnTheServerOfDalnonoServer()
        {
            var port = FreePort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            _ = Task.Run(() => Serve(listener));
            var previous = Environment.GetEnvironmentVariable("DALNONO_SERVER");
            Environment.SetEnvironmentVariable("DALNONO_SERVER", $"http://127.0.0.1:{port}");
            try
            {
                var service = new PortalCodeService(new ObterexAPIGateway(), new CacheStorageHelper());
                var run = Guid.NewGuid().ToString("N");

                var first = await service.GetAvailablePortalCodeList("A" + run);
                var second = await service.GetAvailablePortalCodeList("B" + run);
                var unknown = await service.GetAvailablePortalCodeList("unknown" + run);

                Assert.Equal("PORTAL-A" + run, first.Single().PortalCode);
                Assert.Equal("PORTAL-B" + run, second.Single().PortalCode);
                Assert.True(unknown == null || unknown.Count == 0);
            }
            finally
            {
                Environment.SetEnvironmentVariable("DALNONO_SERVER", previous);
                listener.Stop();
            }
        }

        /// <summary>
        /// Answers GET /serviceportal.example/rest/onboarding/{code} with the portal PORTAL-{code}
        /// for codes starting with A or B, and 404 otherwise; a request without API key gets 401.
        /// </summary>
        private static async Task Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                const string prefix = "/serviceportal.example/rest/onboarding/";
                var path = context.Request.Url.AbsolutePath;
                var code = path.StartsWith(prefix) ? path.Substring(prefix.Length) : "";
                context.Response.StatusCode = context.Request.Headers["Obterex-Sp-ApiKey"] == null ? 401
                    : code.StartsWith("A") || code.StartsWith("B") ? 200 : 404;
                if (context.Response.StatusCode == 200)
                {
                    var body = Encoding.UTF8.GetBytes($"[{{\"portalCode\":\"PORTAL-{code}\",\"name\":\"Portal {code}\"}}]");
                    context.Response.ContentType = "application/json";
                    await context.Response.OutputStream.WriteAsync(body);
                }
                context.Response.Close();
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
