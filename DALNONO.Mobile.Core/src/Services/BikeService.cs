/*
 * Client for a bike-service booking API that works through GET requests with query strings.
 * BuildUrl forms the function URL with the API key. Each call then appends URL-encoded parameters,
 * fetches the text with the shared HttpClient and deserializes it with Json.NET. The active
 * booking is kept locally as JSON in Settings.BikeBookingKey. BookSlotAsync writes it after a
 * successful booking, CancelBookingAsync clears it on success or on error code "7", and
 * GetBookedService reads it back and hides bookings whose date has passed.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Net.Http;
using DALNONO.Mobile.Core.Helpers;

namespace DALNONO.Mobile.Core.Services
{
    public class BikeService
    {
        /// <summary>
        /// Created once per BikeService and reused for every request made by this instance.
        /// </summary>
        HttpClient _client;

        /// <summary>
        /// In prod
        /// </summary>
        string _serviceBaseUrl = BackendAddress.Resolve("https://www.cykelservice.nu/cs/capi/");

        /// <summary>
        /// In prod
        /// </summary>
        string _apiKey = "YOUR_BIKE_SERVICE_API_KEY";

        public BikeService()
        {
            _client = new HttpClient();
        }

        /// <summary>
        /// Gets the stored booked/scheduled service
        /// Client still has to check with serivce for active booking if interested in changes from other users
        /// </summary>
        public BookedServiceInfo GetBookedService()
        {
            // An empty key is how ClearBooking records that there is no booking.
            if (string.IsNullOrEmpty(Settings.BikeBookingKey))
                return null;

            var item = JsonConvert.DeserializeObject<BookedServiceInfo>(Settings.BikeBookingKey);

            // No slot? Nothing to do
            if (item == null)
                return null;

            // Is the date in the past? Forget about it.
            if (item.Date < DateTime.Now)
                return null;

            return item;        
        }

        public async Task<CancelSlotBookingResult> CancelBookingAsync(string bookingId)
        {
            // Yields "{base}avboka/?apikey={key}", so the booking id is appended with '&'.
            var url = BuildUrl("avboka");

            url += "&bokningsid=" + System.Net.WebUtility.UrlEncode(bookingId);

            // GetStringAsync throws on a non-success HTTP status, so this method is not reached
            // with an error page body.
            var response = JsonConvert.DeserializeObject<ServiceResponse<object>>(await _client.GetStringAsync(url));

            if (response.Status == "success")
            {
                ClearBooking();
                return CancelSlotBookingResult.Success;
            }
            else
            {
                // Code "7" means the service has no such booking, so the local copy is dropped as
                // well. Code "8" keeps it, since the booking still exists.
                if (response.ErrorCode == "7")
                {
                    ClearBooking();
                    return CancelSlotBookingResult.CouldNotFindBookingToCancel;
                }
                else if (response.ErrorCode == "8")
                {
                    return CancelSlotBookingResult.ToLateToCancel;
                }
                else
                {
                    return CancelSlotBookingResult.UnknownResult;
                }
            }
        }

        /// <summary>
        /// Forgets about any active booking
        /// </summary>
        public void ClearBooking()
        {
            // Empty string rather than null; GetBookedService treats both the same through
            // IsNullOrEmpty.
            Settings.BikeBookingKey = "";
        }

        /// <summary>
        /// Calls the service to find list of available slots for service
        /// </summary>
        public async Task<IEnumerable<ServiceSlot>> GetAvailableServiceSlotsAsync()
        {
            var url = BuildUrl("listalediga");

            // The list sits under Data.Posts of the generic response wrapper.
            var response = JsonConvert.DeserializeObject<ServiceResponse<ListAvailableSlotsServiceResponse>>(await _client.GetStringAsync(url));
         
            if (response.Status == "success")
            {
                return response.Data.Posts;
            }
            else
            {
                // Any status other than "success" becomes a plain Exception, with no error details
                // from the response.
                throw new Exception("Call to backend service failed");
            }
        }

        public void SaveBooking(BookedServiceInfo item)
        {
            // Replaces any booking stored earlier, so only one booking is remembered at a time.
            Settings.BikeBookingKey = JsonConvert.SerializeObject(item);
        }

        /// <summary>
        /// Booking a slot 
        /// </summary>
        public async Task<BookingResult> BookSlotAsync(string serviceId, string name, string mobile, string email, string company, string bikeDescription, string extraDescription, DateTime date)
        {
            // Each user-supplied value is URL-encoded before it is appended after the apikey
            // parameter.
            var url = BuildUrl("boka");

            url += "&id=" + System.Net.WebUtility.UrlEncode(serviceId);
            url += "&namn=" + System.Net.WebUtility.UrlEncode(name);
            url += "&mobil=" + System.Net.WebUtility.UrlEncode(mobile);
            url += "&epost=" + System.Net.WebUtility.UrlEncode(email);
            url += "&foretag=" + System.Net.WebUtility.UrlEncode(company);
            url += "&cykel=" + System.Net.WebUtility.UrlEncode(bikeDescription);
            url += "&extra=" + System.Net.WebUtility.UrlEncode(extraDescription);

            // The date argument is not sent to the service; it is used only for the locally saved
            // record below.
            var result = JsonConvert.DeserializeObject<BookingResult>(await _client.GetStringAsync(url));
          
            if (result.Status == "success")
            {
                // Saving happens only after a success status, so a failed booking leaves any
                // earlier stored booking untouched.
                SaveBooking(new BookedServiceInfo
                {
                    BookingId = result.BookingId,
                    Date = date
                });

                return result;                
            }
            else
            {
                // The service's error text is included in the message for the caller.
                throw new Exception("Booking failed with message " + result.Error);
            }
        }

        /// <summary>
        /// Concatenates the base URL directly, so the base must end with '/'. For example, function
        /// "boka" gives "{base}boka/?apikey={key}". The key is inserted without encoding.
        /// </summary>
        string BuildUrl(string function)
        {
            return string.Format("{0}{1}/?apikey={2}", _serviceBaseUrl, function, _apiKey);
        }
    }
}
