/*
 * Holds fault-report settings as a JSON model whose properties are written with camelCase names.
 * Every field is optional, and a null QrCode means the flag was not given at all.
 */
namespace DALNONO.Mobile.Core.Rest.Models
{
    using Newtonsoft.Json;

    public class FaultReportSubModuleObj
    {
        public FaultReportSubModuleObj()
        {
        }
        /// <summary>
        /// Every argument defaults to null, so callers can pass any subset by name.
        /// </summary>
        public FaultReportSubModuleObj(string phoneNumber = null, string formUrl = null, bool? qrCode = null)
        {
            PhoneNumber = phoneNumber;
            FormUrl = formUrl;
            QrCode = qrCode;
        }

        [JsonProperty(PropertyName = "phoneNumber")]
        public string PhoneNumber { get; set; }


        [JsonProperty(PropertyName = "formUrl")]
        public string FormUrl { get; set; }

        [JsonProperty(PropertyName = "qrCode")]
        public bool? QrCode { get; set; }
    }
}
