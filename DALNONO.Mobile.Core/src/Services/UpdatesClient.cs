/*
 * Maps one social update onto a transfer object and posts it as JSON, with its media link and
 * share targets, to the "peopleatcoor/update" endpoint. It sends through a client from the
 * injected factory and returns the raw response body.
 */
using DALNONO.Mobile.Core.ConstDefinitions;
using DALNONO.Mobile.Core.Rest.Models;
using DALNONO.Mobile.Core.Social.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Services
{
    public class UpdatesClient
    {
        IHttpClientFacotry httpClientFacotry;

        public UpdatesClient(IHttpClientFacotry httpClientFacotry)
        {
            this.httpClientFacotry = httpClientFacotry;
        }

        /// <summary>
        /// shareTo is posted as given. mediaIsImage is true only when FirebaseImage is non-empty,
        /// and a non-empty image URL is used ahead of the video URL.
        /// </summary>
        public async Task<string> SendUpdate(Update update, Dictionary<string, bool> shareTo)
        {
            // For example, an empty FirebaseImage with FirebaseVideo "v.mp4" gives mediaIsImage
            // false and updateMediaUrl "v.mp4". With neither set, the URL is whatever
            // FirebaseVideo holds, possibly null. updateSource is always "MobileApp".
            var updateObject = new UpdateDataTranserObject {
                updateMainText = update.MainText,
                mediaIsImage = !(string.IsNullOrEmpty(update.FirebaseImage) ),
                updateMediaUrl = string.IsNullOrEmpty(update.FirebaseImage) ? update.FirebaseVideo : update.FirebaseImage,
                authorName = update.AuthorName,
                idStoreAuthorId = update.UserId,
                firebaseUserId = update.FirebaseUserId,
                updateSource = "MobileApp",
                shareTo = shareTo
            };
            // The factory supplies the client for the named type, and the client is disposed when
            // the request ends. The relative path below only resolves if that client has a base
            // address.
            using (HttpClient client = httpClientFacotry.CreateSecureClient(HttpclientType.PeopleAtObterex))
            {
                var json = JsonConvert.SerializeObject(updateObject);
                // The transfer object is serialized again for the body, which is sent as UTF-8
                // application/json.
                var response = await client.PostAsync("peopleatcoor/update", new StringContent(
                     JsonConvert.SerializeObject(updateObject),
                     Encoding.UTF8,
                     "application/json"));
                // A non-success status throws HttpRequestException. It is not caught here and
                // reaches the caller, so only successful responses return their body.
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();

            }
        }

    }
}
