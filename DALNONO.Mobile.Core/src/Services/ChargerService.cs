/*
 * Reads charger status over HTTP and combines it with a site layout embedded as a JSON string
 * constant. GetSiteStatus drives the main path: it awaits GetSiteChargerStatus, which turns any
 * failure into an empty list, then parses a fresh layout through GetSite and hands the status list
 * to MapChargers on that layout. GetChargerStatus fetches one charger and lets errors propagate to
 * the caller. GetSection works offline: it parses the same layout and returns the first section
 * whose Points polygon passes the Within test for a given position. The only state shared across
 * calls is the HttpClient and the constant layout, and both GetSite and GetSection parse that
 * layout anew each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DALNONO.Mobile.Core.ChargerModels;
using DALNONO.Mobile.Core.Extensions;
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Services
{
    /// <summary>
    /// Reads live charger state over HTTP and joins it with a fixed site layout held in this class.
    /// </summary>
    public class ChargerService
    {
        /// <summary>
        /// Built-in site layout. Each Mappings entry ties a charger id to a section Id; a SectionId
        /// with no matching section (4 here) links that charger to no polygon. Each Points list
        /// repeats its first point last to close the ring, so GetSection depends on those closed
        /// rings.
        /// </summary>
        private const string jsonData = @"
{
  ""Mappings"": [
    {
      ""ChargerId"": ""90768443-1654-4450-9b60-69e76ed82058"",
      ""SectionId"": 1
    },
    {
      ""ChargerId"": ""24b424cd-20a9-4b20-9200-08a2b4ef51e8"",
      ""SectionId"": 1
    },
    {
      ""ChargerId"": ""ddbedc7a-e8fe-4c95-a90f-f27ef076b945"",
      ""SectionId"": 1
    },
    {
      ""ChargerId"": ""0e016562-c62b-437c-98e1-02cd9c552e93"",
      ""SectionId"": 1
    },
    {
      ""ChargerId"": ""a71ab346-779f-4a63-b4fc-6f92bef67ae9"",
      ""SectionId"": 1
    },
    {
      ""ChargerId"": ""ffe56faa-5ce2-42ad-a16e-5dd6737b3a3f"",
      ""SectionId"": 1
    },
    {
      ""ChargerId"": ""9821347e-0e35-4288-b738-cd4f355fa385"",
      ""SectionId"": 1
    },
    {
      ""ChargerId"": ""66c84f46-5bf9-475e-bec3-cf2937ad09f4"",
      ""SectionId"": 1
    },
    {
      ""ChargerId"": ""703035a6-54a7-4548-a595-a28e4d71993a"",
      ""SectionId"": 1
    },
    {
      ""ChargerId"": ""ec757bee-1a72-4133-bb40-d72b5f393181"",
      ""SectionId"": 1
    },
    {
      ""ChargerId"": ""8619af17-585c-46f7-a671-12007d6f43cd"",
      ""SectionId"": 1
    },
    {
      ""ChargerId"": ""21da13d4-cd5a-4a02-b981-15fcef607f20"",
      ""SectionId"": 1
    },
    {
      ""ChargerId"": ""ca54bfd6-a0b1-48da-9f43-fd0424c788e2"",
      ""SectionId"": 2
    },
    {
      ""ChargerId"": ""ed690402-096b-45e1-9291-4d5f0da8183f"",
      ""SectionId"": 2
    },
    {
      ""ChargerId"": ""08eb587e-79be-4bba-9c3f-2e945fcc6f73"",
      ""SectionId"": 2
    },
    {
      ""ChargerId"": ""992b50ff-bc02-4866-9806-3021c7b0b8b4"",
      ""SectionId"": 2
    },
    {
      ""ChargerId"": ""2334b418-a1a1-445a-8d11-ca8900b239e6"",
      ""SectionId"": 2
    },
    {
      ""ChargerId"": ""9257485c-1c6f-487c-be95-5bd00269b0f0"",
      ""SectionId"": 2
    },
    {
      ""ChargerId"": ""f03e488a-4bdb-4a70-aedf-9eed99e1b3d7"",
      ""SectionId"": 2
    },
    {
      ""ChargerId"": ""33f6a19a-de6b-4c5f-b1a8-f3a3af485182"",
      ""SectionId"": 2
    },
    {
      ""ChargerId"": ""d4e8f89e-57a6-4285-8020-edfedd0a3e7e"",
      ""SectionId"": 2
    },
    {
      ""ChargerId"": ""77b57fd9-940c-4142-b61a-6fafba43ce06"",
      ""SectionId"": 2
    },
    {
      ""ChargerId"": ""4c5fee0d-67fb-4e01-82f8-38a33373010f"",
      ""SectionId"": 2
    },
    {
      ""ChargerId"": ""9d93615a-e18f-4faa-86ac-46557ecc1bf3"",
      ""SectionId"": 2
    },
    {
      ""ChargerId"": ""21ecd5a2-9c6d-40ca-ba8f-6ae505bf377e"",
      ""SectionId"": 2
    },
    {
      ""ChargerId"": ""f5fefaf7-5635-4cca-95a1-7e45034c7d64"",
      ""SectionId"": 2
    },
    {
      ""ChargerId"": ""64313a33-a2b7-4f0f-9a0c-e61517e4b388"",
      ""SectionId"": 2
    },
    {
      ""ChargerId"": ""7bc0b030-36d5-4cd4-a2c3-8a98a6cb8a94"",
      ""SectionId"": 3
    },
    {
      ""ChargerId"": ""fa6597d1-fcd7-4e76-a3c2-6ae8a3e24024"",
      ""SectionId"": 3
    },
    {
      ""ChargerId"": ""b36cb2c7-6b19-458d-8a82-e39058bade4c"",
      ""SectionId"": 3
    },
    {
      ""ChargerId"": ""2e0c78bd-df22-430c-8f1f-c3235ec639b1"",
      ""SectionId"": 3
    },
    {
      ""ChargerId"": ""4e8007a0-66d1-43af-bbae-74f78ac32930"",
      ""SectionId"": 3
    },
    {
      ""ChargerId"": ""e7299468-24d6-43ed-940c-bbcf5cb756bc"",
      ""SectionId"": 3
    },
    {
      ""ChargerId"": ""5aec6b6d-0e4d-4595-b62a-597abde7a6f9"",
      ""SectionId"": 3
    },
    {
      ""ChargerId"": ""c0867312-0c26-4237-a824-28672720e5db"",
      ""SectionId"": 3
    },
    {
      ""ChargerId"": ""669e5e32-0fd2-48b6-a389-ded839c1129a"",
      ""SectionId"": 3
    },
    {
      ""ChargerId"": ""4043a09f-6387-4897-a334-f5a72cabfd4e"",
      ""SectionId"": 3
    },
    {
      ""ChargerId"": ""f809101b-e5d9-466e-88f3-69d7f3850ca5"",
      ""SectionId"": 3
    },
    {
      ""ChargerId"": ""fc3a2e9f-f5ba-457a-a107-ad56782194e2"",
      ""SectionId"": 3
    },
    {
      ""ChargerId"": ""3d66d8d9-7d8d-43e2-ab54-34a9349ac887"",
      ""SectionId"": 3
    },
    {
      ""ChargerId"": ""1e7b587d-4c83-4ce3-b8bf-6e66f2707402"",
      ""SectionId"": 3
    },
    {
      ""ChargerId"": ""b13ddf4b-4ee8-4102-937a-503456cb8828"",
      ""SectionId"": 3
    },
    {
      ""ChargerId"": ""7a08d55a-0001-41b5-82a6-ff17a73eb498"",
      ""SectionId"": 4
    },
    {
      ""ChargerId"": ""83839a78-6b34-4211-8c44-19b0bf766edd"",
      ""SectionId"": 5
    },
    {
      ""ChargerId"": ""c233fe15-a2e2-4793-be10-b88c5f5fa7c8"",
      ""SectionId"": 5
    },
    {
      ""ChargerId"": ""748cf67d-2fe1-4228-93fa-c2dd61d0b326"",
      ""SectionId"": 5
    },
    {
      ""ChargerId"": ""104d7ad6-5593-43fc-9b43-781248eeb976"",
      ""SectionId"": 7
    },
    {
      ""ChargerId"": ""0aa2a428-24f0-4f48-a066-c1f066d2c42c"",
      ""SectionId"": 7
    },
    {
      ""ChargerId"": ""057ae406-e62f-44b1-bc8b-84f800f1a92d"",
      ""SectionId"": 7
    },
    {
      ""ChargerId"": ""72dcc999-8922-46c2-ad97-6e8ae93177a6"",
      ""SectionId"": 6
    },
    {
      ""ChargerId"": ""4dff8733-5558-45f7-8cb1-8022b7d24a66"",
      ""SectionId"": 6
    },
    {
      ""ChargerId"": ""3be22279-42e4-4422-a45f-7f66e701bc15"",
      ""SectionId"": 6
    },
    {
      ""ChargerId"": ""473d5d13-c9cb-4e43-8c3b-24f190a28880"",
      ""SectionId"": 6
    },
    {
      ""ChargerId"": ""23da1620-17b8-4ae6-a49a-43ffd3c74c52"",
      ""SectionId"": 6
    },
    {
      ""ChargerId"": ""e8cae14d-11da-476b-883c-f3367b58c31d"",
      ""SectionId"": 6
    },
    {
      ""ChargerId"": ""a0451a04-078e-46a2-8f66-4399c7aa2e8c"",
      ""SectionId"": 6
    },
    {
      ""ChargerId"": ""e2934255-1425-47fe-9a59-effe89077bdc"",
      ""SectionId"": 6
    },
    {
      ""ChargerId"": ""87518d60-dc00-490d-a0f5-57eca2b76d32"",
      ""SectionId"": 6
    },
    {
      ""ChargerId"": ""b22cfd40-8b9e-4a51-bfec-e3f4ea42e937"",
      ""SectionId"": 6
    },
    {
      ""ChargerId"": ""35887c9e-e092-49a4-bdea-97b68ed465cc"",
      ""SectionId"": 6
    },
    {
      ""ChargerId"": ""6d0cd1d1-ed29-4d44-8090-ebfb977d7168"",
      ""SectionId"": 6
    },
    {
      ""ChargerId"": ""6deadfd3-4e6e-4b76-94e4-93c5f1c1d7e6"",
      ""SectionId"": 8
    },
    {
      ""ChargerId"": ""204f8736-6372-4b38-bfe4-da65ec7776ad"",
      ""SectionId"": 8
    },
    {
      ""ChargerId"": ""e74d0ba4-742e-49cb-a3d2-32e426b28c36"",
      ""SectionId"": 8
    },
    {
      ""ChargerId"": ""80edb002-3313-4311-b092-fb038312e91c"",
      ""SectionId"": 8
    },
    {
      ""ChargerId"": ""361cbd9d-5c6c-4b29-ad0a-5b4b9ca0a8d5"",
      ""SectionId"": 8
    },
    {
      ""ChargerId"": ""3a77fbbe-0ae4-4f38-a695-f89956084971"",
      ""SectionId"": 8
    }
  ],
  ""SiteName"": ""Facility / Office Campus"",
  ""MapUrl"": ""http://sklep"",
  ""Sections"": [
    {
      ""Id"": 1,
      ""SectionName"": ""KI08"",
      ""SectionImageUrl"": ""http://rdfdf"",
      ""Chargers"": [],
      ""Points"": [
        {
          ""Lng"": 17.953701,
          ""Lat"": 59.4035471
        },
        {
          ""Lng"": 17.9529124,
          ""Lat"": 59.4032959
        },
        {
          ""Lng"": 17.9536098,
          ""Lat"": 59.4027089
        },
        {
          ""Lng"": 17.9544949,
          ""Lat"": 59.4030011
        },
        {
          ""Lng"": 17.9537546,
          ""Lat"": 59.4035635
        },
        {
          ""Lng"": 17.953701,
          ""Lat"": 59.4035471
        }
      ],
      ""XPercent"": 0.4,
      ""YPercent"": 0.4
    },
    {
      ""Id"": 2,
      ""SectionName"": ""KI18"",
      ""SectionImageUrl"": ""http://"",
      ""Chargers"": [],
      ""Points"": [
        {
          ""Lng"": 17.9550421,
          ""Lat"": 59.4059594
        },
        {
          ""Lng"": 17.9529339,
          ""Lat"": 59.4052932
        },
        {
          ""Lng"": 17.9536581,
          ""Lat"": 59.4046871
        },
        {
          ""Lng"": 17.9558039,
          ""Lat"": 59.4053888
        },
        {
          ""Lng"": 17.9550421,
          ""Lat"": 59.4059594
        }
      ],
      ""XPercent"": 0.4,
      ""YPercent"": 0.4
    },
    {
      ""Id"": 3,
      ""SectionName"": ""KI21"",
      ""SectionImageUrl"": ""http://"",
      ""Chargers"": [],
      ""Points"": [
        {
          ""Lng"": 17.9562222,
          ""Lat"": 59.4050475
        },
        {
          ""Lng"": 17.9548543,
          ""Lat"": 59.4045779
        },
        {
          ""Lng"": 17.9554015,
          ""Lat"": 59.404111
        },
        {
          ""Lng"": 17.9568284,
          ""Lat"": 59.4045779
        },
        {
          ""Lng"": 17.9562222,
          ""Lat"": 59.4050475
        }
      ],
      ""XPercent"": 0.4,
      ""YPercent"": 0.4
    },
    {
      ""Id"": 5,
      ""SectionName"": ""KI04-05"",
      ""SectionImageUrl"": ""http://"",
      ""Chargers"": [],
      ""Points"": [
        {
          ""Lng"": 17.9512494,
          ""Lat"": 59.4039908
        },
        {
          ""Lng"": 17.9503214,
          ""Lat"": 59.4036878
        },
        {
          ""Lng"": 17.9513031,
          ""Lat"": 59.4028796
        },
        {
          ""Lng"": 17.9522419,
          ""Lat"": 59.4031881
        },
        {
          ""Lng"": 17.9512494,
          ""Lat"": 59.4039908
        }
      ],
      ""XPercent"": 0.4,
      ""YPercent"": 0.4
    },
    {
      ""Id"": 6,
      ""SectionName"": ""KI21 Ute"",
      ""SectionImageUrl"": ""http://"",
      ""Chargers"": [],
      ""Points"": [
        {
          ""Lng"": 17.9548228,
          ""Lat"": 59.4038167
        },
        {
          ""Lng"": 17.9554611,
          ""Lat"": 59.4033225
        },
        {
          ""Lng"": 17.9559385,
          ""Lat"": 59.4034863
        },
        {
          ""Lng"": 17.9553109,
          ""Lat"": 59.4039723
        },
        {
          ""Lng"": 17.9548228,
          ""Lat"": 59.4038167
        }
      ],
      ""XPercent"": 0.4,
      ""YPercent"": 0.4
    },
    {
      ""Id"": 7,
      ""SectionName"": ""KI27"",
      ""SectionImageUrl"": ""http://"",
      ""Chargers"": [],
      ""Points"": [
        {
          ""Lng"": 17.9551768,
          ""Lat"": 59.4030085
        },
        {
          ""Lng"": 17.9558152,
          ""Lat"": 59.4025061
        },
        {
          ""Lng"": 17.9569417,
          ""Lat"": 59.4028856
        },
        {
          ""Lng"": 17.956298,
          ""Lat"": 59.4033852
        },
        {
          ""Lng"": 17.9551768,
          ""Lat"": 59.4030085
        }
      ],
      ""XPercent"": 0.4,
      ""YPercent"": 0.4
    },
    {
      ""Id"": 8,
      ""SectionName"": ""KI04 Ute"",
      ""SectionImageUrl"": ""http://"",
      ""Chargers"": [],
      ""Points"": [
        {
          ""Lng"": 17.9500604,
          ""Lat"": 59.4030604
        },
        {
          ""Lng"": 17.9505808,
          ""Lat"": 59.4026563
        },
        {
          ""Lng"": 17.9512138,
          ""Lat"": 59.402872
        },
        {
          ""Lng"": 17.9507149,
          ""Lat"": 59.4032707
        },
        {
          ""Lng"": 17.9500604,
          ""Lat"": 59.4030604
        }
      ],
      ""XPercent"": 0.4,
      ""YPercent"": 0.4
    }
  ]
}
        ";
        /// <summary>
        /// Trailing slash is required: a charger id or "site/{id}" is appended directly to this
        /// base.
        /// </summary>
        private static readonly string API_ENDPOINTURL = Helpers.BackendAddress.Resolve("http://chargehub.example/chargehubapi/api/v1/charger/");
        /// <summary>
        /// One HttpClient per service instance, reused across calls rather than created per
        /// request.
        /// </summary>
        private readonly HttpClient client;
        /// <summary>
        /// Takes no dependencies, so the base address comes only from the static API_ENDPOINTURL
        /// and every request builds its full URL by string concatenation. The client lives as long
        /// as this service instance.
        /// </summary>
        public ChargerService()
        {
            // The client keeps its default settings, with no extra headers and the library's
            // standard request timeout. A slow backend therefore surfaces as an exception from
            // GetChargerStatus and as an empty list from GetSiteChargerStatus.
            client = new HttpClient();
        }

        /// <summary>
        /// Throws if the request fails; unlike GetSiteChargerStatus, nothing is caught here.
        /// </summary>
        public async Task<ChargerStatus> GetChargerStatus(string id)
        {
            // The id is appended as is, without URL escaping. For example, id "abc" requests the
            // base URL followed by "abc". A null id concatenates as an empty string, so the
            // request goes to the bare base URL. GetStringAsync throws on a non-success status,
            // and that exception reaches the caller unchanged.
            var json = await client.GetStringAsync(API_ENDPOINTURL + id);
            // A JSON body of null deserializes to null, and properties missing from the body keep
            // their default values. A body that is not valid JSON throws, and that exception also
            // propagates.
            return JsonConvert.DeserializeObject<ChargerStatus>(json);
        }

        /// <summary>
        /// Status is fetched before the layout is parsed, so a failed fetch still yields a site
        /// with the empty list mapped onto it.
        /// </summary>
        public async Task<SiteChargerStatus> GetSiteStatus(string id)
        {
            // This await does not throw for network or parse failures, because
            // GetSiteChargerStatus catches them. The method therefore always goes on to build the
            // site, even when the backend is down.
            var chargerStatus = await GetSiteChargerStatus(id);
            // Because the layout is parsed fresh here, mapping status onto it cannot leak into
            // another call's result. Whatever id is passed, the same sections are returned.
            var site = GetSite(id);
            // Order matters: MapChargers needs both the status list and the parsed layout. Every
            // section's Chargers array is empty in the embedded layout, so within this method this
            // call is the only step that can fill them.
            site.MapChargers(chargerStatus);
            // The layout is a valid constant, so the site returned here is not null. A failed
            // status fetch shows up only as sections with no chargers mapped.
            return site;
        }

        /// <summary>
        /// Parses the layout again on every call, so each caller gets a fresh object and can mutate
        /// it.
        /// </summary>
        private SiteChargerStatus GetSite(string id)
        {
            // The id is not used; every site id gets the same built-in layout.
            return JsonConvert.DeserializeObject<SiteChargerStatus>(jsonData);
        }

        /// <summary>
        /// Any failure, network or JSON, yields an empty list instead of an exception, so callers
        /// cannot tell an outage from a site with no chargers.
        /// </summary>
        public async Task<List<ChargerStatus>> GetSiteChargerStatus(string id)
        {
            // The catch covers every exception type, including the cancellation HttpClient raises
            // on a timeout. All of these become the same empty list.
            try
            {
                // For id "42", this gives the base URL followed by "site/42". The trailing slash
                // on the base is what separates "charger" from "site".
                var url = API_ENDPOINTURL + "site/" + id;
                // The await sits inside the try block, so exceptions from the asynchronous request
                // are caught below. If the task were returned without awaiting, a network failure
                // would escape to the caller instead of becoming an empty list.
                var json = await client.GetStringAsync(url);
                // A JSON body of null yields null here, and that null is returned to the caller as
                // is. Only thrown exceptions are turned into an empty list.
                return JsonConvert.DeserializeObject<List<ChargerStatus>>(json);
            } catch (Exception)
            {
                // A new list is created on each failure, so a caller that adds to it does not
                // affect later results.
                return new List<ChargerStatus>();
            }
        }

        /// <summary>
        /// Returns the first section, in layout order, whose polygon contains the position.
        /// </summary>
        public SiteSectionChargerStatus GetSection(double latitiude, double longitude)
        {
            // GetSection makes no HTTP call, so the Chargers arrays of the returned section stay
            // empty as they are in the layout. Sections are tested in layout order: 1, 2, 3, 5, 6,
            // 7, 8. For example, lat 59.4031 and lng 17.9537 fall inside the coordinate range of
            // section 1, whose points span lng 17.9529 to 17.9545 and lat 59.4027 to 59.4036.
            // Section 1 is also tested first.
            var site = JsonConvert.DeserializeObject<SiteChargerStatus>(jsonData);
            // Note the argument order: latitude comes first here, while the layout stores Lng
            // before Lat.
            var position = new GeoPoints {
                Lat = latitiude,
                Lng = longitude
            };

            // A position inside no section gives null.
            return site.Sections.Where(s => s.Points.Within(position)).Select(section => section).FirstOrDefault();
            
        }
    }
}
