/*
 * Runs PortalCodeService against the server fixture to check that each onboarding code resolves to
 * exactly one portal, its own, and that an unknown code gives null or an empty list.
 */
using System.Linq;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest;
using DALNONO.Mobile.Core.Services;
using Xunit;

namespace DALNONO.Mobile.Tests.Core
{
    public class PortalCodeServiceTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public PortalCodeServiceTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public async Task OnboardingCodeLooksUpItsOwnPortals()
        {
            // Address is read only for its effect on the fixture; the value is discarded, and the
            // gateway below is built without any address.
            _ = server.Address;
            var service = new PortalCodeService(new ObterexAPIGateway(), new CacheStorageHelper());

            var kista = await service.GetAvailablePortalCodeList("KISTA1");
            var solna = await service.GetAvailablePortalCodeList("SOLNA1");
            var unknown = await service.GetAvailablePortalCodeList("NO-SUCH-CODE");

            Assert.Equal("KISTA", kista.Single().PortalCode);
            Assert.Equal("SOLNA", solna.Single().PortalCode);
            Assert.True(unknown == null || unknown.Count == 0);
        }
    }
}
