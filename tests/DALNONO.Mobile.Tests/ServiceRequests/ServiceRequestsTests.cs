/*
 * Drives the fault-report module on the signed-in device against the replacement server. Each test
 * reaches the module through FaultReport and checks screen text returned by WaitFor. Server state
 * is changed with direct HTTP calls or AppSession.Admin. Phone.Opened is a process-wide log of
 * launcher calls, so tests record its count first and compare only the entries added after it. QR
 * scans are faked by replacing the scanner's static camera delegate.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Android;
using Xunit;
using Scanner = ZXing.Mobile.MobileBarcodeScanner;

namespace DALNONO.Mobile.Tests.ServiceRequests
{
    /// <summary>
    /// The fault-report module on the device against the replacement server: my requests, a request's detail, the
    /// fault form, QR scans and calling the service desk.
    /// </summary>
    public class ServiceRequestsTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public ServiceRequestsTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void MyRequestsShowOpenAndClosedTabsRefreshAndLoadMore()
        {
            var phone = FaultReport();
            // The OPEN tab lists SR-1001 but not the closed SR-0990, and the CLOSED tab does the
            // opposite.
            Assert.DoesNotContain("SR-0990", phone.WaitFor("SR-1001"));
            phone.Tap("CLOSED");
            Assert.DoesNotContain("SR-1001", phone.WaitFor("SR-0990"));
            phone.Tap("OPEN");

            // Ten reports sent with the fault form come first: SR-1001 moves to the second page.
            using (var http = new HttpClient())
            {
                for (var i = 0; i < 10; i++)
                {
                    // Each call to the form's report endpoint registers a new request on the
                    // server.
                    http.GetStringAsync(server.Address + "/serviceportal.example/forms/fault/report?what=Heating").Wait();
                }
            }

            // Tapping "pull" refreshes the list. After the refresh, the first page shows the
            // newest request, SR-1012, and no longer shows SR-1001.
            phone.Tap("pull");
            Assert.DoesNotContain("SR-1001", phone.WaitFor("SR-1012"));
            phone.Tap("Load more");
            phone.WaitFor("SR-1001");
        }

        [Fact]
        public void APortalWithoutMyErrandsShowsTheHelpPanel()
        {
            var phone = AppSession.SignedIn(server);
            // The module config for KISTA gets only a formUrl entry. The module then shows the
            // help panel with no request list and no scan button.
            AppSession.Admin(server, "module/KISTA/fault-report", "[{\"type\":\"formUrl\",\"value\":\"https://serviceportal.example/forms/fault\"}]");
            var screen = FaultReport(phone).WaitFor("We're here to help");
            Assert.DoesNotContain("SR-1001", screen);
            Assert.DoesNotContain("Scan QR-code", screen);
        }

        [Fact]
        public void ARequestsDetailShowsStatusNumberDescriptionAndCommentsAndCloses()
        {
            var phone = FaultReport();
            phone.WaitFor("SR-1001");
            phone.Tap("SR-1001");
            var detail = phone.WaitFor("WO-55");
            // Reads the screen a second time to check that the no-comments placeholder is absent
            // once the comment is loaded.
            Assert.DoesNotContain("No comments yet", phone.WaitFor("Technician booked"));
            foreach (var shown in new[] { "INPROG", "Broken lamp", "The ceiling lamp flickers.", "Technician booked - Visit on Tuesday", "Service Desk" })
            {
                Assert.Contains(shown, detail);
            }

            phone.Back();
            // Back returns to the module screen, which has the scan button.
            phone.WaitFor("Scan QR-code");
        }

        [Fact]
        public void ARequestWithoutCommentsSaysSo()
        {
            var phone = FaultReport();
            phone.Tap("CLOSED");
            phone.WaitFor("SR-0990");
            phone.Tap("SR-0990");
            Assert.Contains("No comments yet", phone.WaitFor("WO-41"));
        }

        [Fact]
        public void ARequestGoneFromTheServerShowsTheError()
        {
            var phone = FaultReport();
            phone.WaitFor("SR-1001");
            using (var http = new HttpClient())
            {
                http.GetStringAsync(server.Address + "/serviceportal.example/forms/fault/report?what=Heating").Wait();
            }

            phone.Tap("pull");
            phone.WaitFor("SR-1003");
            // The reset happens after the list already shows SR-1003. Opening that request then
            // asks the server for one it no longer has, which leads to the error page.
            AppSession.Admin(server, "reset");
            phone.Tap("SR-1003");
            phone.WaitFor("Sorry, something went wrong");
        }

        [Fact]
        public void TheFaultFormOpensInTheAppKeepsAReportAndHandsMailAndPhoneLinksToTheSystem()
        {
            var phone = FaultReport();
            phone.WaitFor("SR-1001");
            phone.Tap("Fill out a form");
            phone.WaitFor("Report a fault at any place");
            // Phone.Opened keeps entries from earlier tests, so only the entries after this count
            // are compared.
            var opened = Phone.Opened.Count;
            phone.Tap("Mail the service desk");
            phone.Tap("Call the service desk");
            // Waits up to 10 seconds for both launches without failing. The Assert.Equal below
            // reports any launch that is missing.
            for (var end = DateTime.UtcNow.AddSeconds(10); Phone.Opened.Count < opened + 2 && DateTime.UtcNow < end; Thread.Sleep(50))
            {
            }

            // The mailto and tel links go to the system launcher in tap order instead of opening
            // in the in-app form.
            Assert.Equal(new[] { "launcher: mailto:desk@kista.example", "launcher: tel:+4681234500" }, Phone.Opened.Skip(opened));

            // The form's report action registers a new request. After Back and a refresh, the list
            // shows it.
            phone.Tap("Report: Lighting");
            phone.WaitFor("Your report SR-1003 is registered.");
            phone.Back();
            phone.Tap("pull");
            phone.WaitFor("SR-1003");
        }

        [Fact]
        public void AScannedPlaceOpensItsFormAndOtherScansShowTheirReason()
        {
            var phone = FaultReport();
            phone.WaitFor("SR-1001");
            // A fault-form URL with a place parameter opens the form for that place.
            Scan(phone, server.Address + "/serviceportal.example/forms/fault?place=3.14");
            phone.WaitFor("Report a fault at Ada, floor 3");
            phone.Back();

            // Text that is not a fault-form URL shows the reason instead of a form.
            Scan(phone, "hello");
            phone.WaitFor("The scanned QR code is not a fault report code.");
            phone.Back();

            // A null code from the camera is treated as no scan at all.
            Scan(phone, null);
            phone.WaitFor("No QR code was scanned.");
            var opened = Phone.Opened.Count;
            // On the no-code page, "Call" launches exactly one tel link.
            phone.Tap("Call");
            Assert.Equal("launcher: tel:+4681234500", Phone.Opened.Skip(opened).Single());
        }

        [Fact]
        public void CallUsCallsTheServiceDesk()
        {
            var phone = FaultReport();
            phone.WaitFor("Call us");
            var opened = Phone.Opened.Count;
            phone.Tap("Call us");
            // This loop fails inside itself once the 5-second limit passes, instead of leaving the
            // failure to the assertion after it.
            for (var end = DateTime.UtcNow.AddSeconds(5); Phone.Opened.Count == opened; Thread.Sleep(100))
            {
                Assert.True(DateTime.UtcNow < end, "nothing opened");
            }

            Assert.Equal("launcher: tel:+4681234500", Phone.Opened.Skip(opened).Single());
        }

        /// <summary>
        /// Each test signs in anew through AppSession before opening the module.
        /// </summary>
        private Phone FaultReport() => FaultReport(AppSession.SignedIn(server));

        /// <summary>
        /// Changes site to Kista One, whose More menu has the fault-report module, and opens it.
        /// </summary>
        private static Phone FaultReport(Phone phone)
        {
            phone.Tap("More");
            phone.Tap("CHANGE SITE");
            phone.WaitFor("Kista One");
            phone.Tap("Kista One");
            phone.Tap("SELECT");
            // "Meeting rooms" confirms that the new site has loaded before More is opened again.
            phone.WaitFor("Meeting rooms");
            phone.Tap("More");
            phone.WaitFor("Fault report");
            phone.Tap("Fault report");
            // "Call us" appears on both the list screen and the help panel, so it marks the module
            // as open in either case.
            phone.WaitFor("Call us");
            return phone;
        }

        private static void Scan(Phone phone, string code)
        {
            // The static delegate stays set after the scan. Each call replaces it, and the closure
            // returns the given code, or null when no code is given.
            Scanner.Camera = () => code;
            phone.Tap("Scan QR-code");
        }
    }
}
