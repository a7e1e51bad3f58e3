/*
 * Lists parking spots by requesting a JSON array through a client from the injected factory and
 * mapping it onto ParkingSpot objects, which also compute their free capacity.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.Helpers;
using Newtonsoft.Json;
namespace DALNONO.Mobile.Core.Services
{
    public class ParkingSpotService : IFindParking
    {
        private const string api = "/parking/list";
        private readonly IHttpClientFacotry httpClientFactory;

        public ParkingSpotService(IHttpClientFacotry httpClientFactory)
        {
            this.httpClientFactory = httpClientFactory;
        }
        public async Task<IEnumerable<ParkingSpot>> List(string id = null)
        {
            // The factory supplies the client for the PeopleAtObterex type; the relative path is
            // resolved against that client's base address, and the client is disposed once the
            // response is read.
            using (var httpClient = httpClientFactory.CreateSecureClient(HttpclientType.PeopleAtObterex))
            {
                var response = await httpClient.GetStringAsync(api);
                return JsonConvert.DeserializeObject<IEnumerable<ParkingSpot>>(response);
            }
        }
    }
    public class ParkingSpot
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public int Value { get; set; }
        public int Capacity { get; set; }
        public string Description { get; set; }
        public int Indoor { get; set; }
        public int HysteresisFull { get; set; }
        public int HysteresisFree { get; set; }
        /// <summary>
        /// Derived rather than read from JSON: Capacity 120 with Value 85 gives 35, and the result
        /// goes negative if Value exceeds Capacity.
        /// </summary>
        [JsonIgnore]
        public int FreeSpots { get { return this.Capacity - this.Value; } }
    }
}
