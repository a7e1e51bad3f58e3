/*
 * Server record for a QR code, linking it to a service point and a contract. Hri and HriUrl have
 * private setters, so only the constructor or Json.NET can set them. ServicePoint in turn holds a
 * QrCode, so the two can reference each other.
 */
using Newtonsoft.Json;

namespace DALNONO.Mobile.Core.Rest.Models
{
    public class QrCode
    {
        public QrCode() { }
        public QrCode(int? id = null, string hri = null, string hriUrl = null, string targetUrl = null, ServicePoint servicePoint = null, Contract contract = null)
        {
            Id = id;
            Hri = hri;
            HriUrl = hriUrl;
            TargetUrl = targetUrl;
            ServicePoint = servicePoint;
            Contract = contract;
        }

        [JsonProperty(PropertyName = "Id")]
        public int? Id { get; set; }
        /// <summary>
        /// Read-only to callers; values come from the constructor or from the JSON key "Hri".
        /// </summary>
        [JsonProperty(PropertyName = "Hri")]
        public string Hri { get; private set; }
        [JsonProperty(PropertyName = "HriUrl")]
        public string HriUrl { get; private set; }
        [JsonProperty(PropertyName = "TargetUrl")]
        public string TargetUrl { get; set; }
        /// <summary>
        /// The ServicePoint may point back to this QrCode through its QrCode property, so
        /// serializing a graph linked both ways forms a cycle.
        /// </summary>
        [JsonProperty(PropertyName = "ServicePoint")]
        public ServicePoint ServicePoint { get; set; }
        [JsonProperty(PropertyName = "Contract")]
        public Contract Contract { get; set; }
    }
}
