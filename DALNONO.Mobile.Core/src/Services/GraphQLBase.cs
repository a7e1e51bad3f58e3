/*
 * Provides the shared plumbing for GraphQL requests: building JSON request bodies and posting them
 * to the endpoint given to the constructor. Subclasses supply the bearer token by overriding
 * GetBearerToken, build content with MakeQuery or MakeMutation, and pass it to GetType, which
 * deserializes one named field of the response's data object into the requested type.
 */
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.MyDeliveries;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
namespace DALNONO.Mobile.Core.Services
{
    public class GraphQLBase
    {
        private string baseUrl;

        Newtonsoft.Json.JsonSerializer serializer = Newtonsoft.Json.JsonSerializer.CreateDefault();

        public GraphQLBase(string baseUrl)
        {
            this.baseUrl = baseUrl;
        }

        public virtual string GetBearerToken()
        {
            return string.Empty;
        }

        /// <summary>
        /// The query text is placed between quotes as given, and the variables object is serialized
        /// with Json.NET or written as the literal null, giving a body shaped like
        /// {"query":"...","variables":{"id":5}}.
        /// </summary>
        public static StringContent MakeQuery(string query, object variables = null)
        {
            var variableString = variables == null ? "null" : JsonConvert.SerializeObject(variables);
            return new StringContent("{\"query\":\"" + query + "\",\"variables\":" + variableString + "}", Encoding.UTF8, "application/json");
        }
        /// <summary>
        /// Same body as MakeQuery plus operationName, which tells the server which named operation
        /// in the text to run.
        /// </summary>
        public static StringContent MakeMutation(string query, string mutationName, object variables = null)
        {
            var variableString = variables == null ? "null" : JsonConvert.SerializeObject(variables);
            return new StringContent("{\"query\":\"" + query + "\",\"variables\":" + variableString + ", \"operationName\":\"" + mutationName + "\"}", Encoding.UTF8, "application/json");
        }
        public async Task<T> GetType<T>(StringContent query, string containerName = "viewer")
        {
            // A new HttpClient is created for every call; it and the response are disposed when
            // the call ends.
            using var httpClient = new HttpClient { DefaultRequestHeaders = { Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", GetBearerToken()) } };

            using var response = await httpClient.PostAsync(baseUrl, query);

            if (response.IsSuccessStatusCode)
            {
                var result = await response.Content.ReadAsStringAsync();
                if (!string.IsNullOrEmpty(result))
                {
                    var jObject = JsonConvert.DeserializeObject(result);

                    // A top-level array is treated as an error list: the first element's Message
                    // is read, and the exception that leaves is always the fixed-text one, with
                    // the server message, or the failure to read it, as inner exception. This test
                    // must come before the JContainer test, since a JArray is also a JContainer.
                    if (jObject is JArray ja)
                    {
                        try
                        {
                            var msg = ja[0]["Message"].ToString();
                            throw new Exception(msg);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Could not get error message - deliveries", ex);
                        }
                    }
                    else
                    if (jObject is JContainer jc)
                    {
                        // A response object without a data field yields default(T).
                        var targetProperty = jc["data"];

                        if (targetProperty == null)
                        {
                            return default(T);
                        }

                        var data = targetProperty;
                        // A null or empty containerName deserializes the whole data object;
                        // otherwise only the named child, for example data.viewer for queries.
                        if (!string.IsNullOrEmpty(containerName))
                        {
                            data = data[containerName];
                        }

                        if (data != null)
                        {
                            var dataReader = data.CreateReader();

                            return serializer.Deserialize<T>(dataReader);
                        }
                    }
                }
            }
            // Reached for a non-success status, an empty body, a missing container field, or a
            // body that is neither an array nor an object.
            return default(T);
        }
    }
}
