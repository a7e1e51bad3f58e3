/*
 * Turns a module into fault-report settings and reads its required-link value, handling two
 * concrete module types and giving defaults for any other. Portal modules hold their metadata as
 * one JSON object, which is converted as a whole. Site modules hold a list of typed entries, and
 * each setting is looked up by its key. An unrecognised module gets empty settings, or an empty
 * link string.
 */
namespace DALNONO.Mobile.Core.Rest.Models
{
    using System.Linq;
    using DALNONO.Mobile.Core.Services;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Settings for a fault-report module. The property names are the keys matched when portal JSON
    /// is converted into this type.
    /// </summary>
    public class FaultReportMetaData
    {
        public string formUrl { get; set; }

        public string phonenumber { get; set; }

        public bool qrCode { get; set; }

        public bool isErrands { get; set; }
    }

    public static class ModuleExtensions
    {
        public static DALNONO.Mobile.Core.Rest.Models.FaultReportMetaData ToFaultReportMetaData(this IModuleType moduleType)
        {
            PortalObjModulesItem portalObjModulesItem = moduleType as PortalObjModulesItem;

            if (portalObjModulesItem != null)
            {
                // Portal modules carry their metadata as a JSON object; any other shape, or none,
                // yields empty settings.
                return (portalObjModulesItem.Metadata as JObject)?.ToObject<FaultReportMetaData>() ?? new FaultReportMetaData();
            }

            SiteModule siteModule = moduleType as SiteModule;

            if (siteModule != null)
            {
                // Each key is looked up separately, and only the first entry with that key is
                // used, so any later duplicates are ignored.
                var qrCodeMeta = siteModule.Metadata.FirstOrDefault(d => d.Type == "qrCode");
                var phonenumberMeta = siteModule.Metadata.FirstOrDefault(d => d.Type == "phonenumber");
                var formUrlMeta = siteModule.Metadata.FirstOrDefault(d => d.Type == "formUrl");
                // The isErrands setting is stored under the key myErrands, not under its own name.
                var isErrandsMeta = siteModule.Metadata.FirstOrDefault(d => d.Type == "myErrands");

                // Missing text entries leave their property null. A flag is true only when its
                // entry's text is true in any letter case, so "TRUE" gives true, while "yes" or a
                // missing entry gives false.
                return new FaultReportMetaData
                {
                    formUrl = formUrlMeta?.Value,
                    phonenumber = phonenumberMeta?.Value,
                    qrCode = qrCodeMeta?.Value.Equals("true", System.StringComparison.InvariantCultureIgnoreCase) ?? false,
                    isErrands = isErrandsMeta?.Value.Equals("true", System.StringComparison.InvariantCultureIgnoreCase) ?? false,
                };
            }

            return new FaultReportMetaData();
        }

        /// <summary>
        /// Used to determine links that require you to be logged in to access
        /// </summary>
        public static string GetRequiredLinkMetaData(this IModuleType moduleType)
        {
            PortalObjModulesItem portalObjModulesItem = moduleType as PortalObjModulesItem;

            if (portalObjModulesItem != null)
            {
                var requiredloginMetaData = portalObjModulesItem.Metadata;

                // Portal modules always yield an empty string here, whatever their metadata holds.
                return string.Empty;
            }

            SiteModule siteModule = moduleType as SiteModule;

            if (siteModule != null)
            {
                var requiredlink = siteModule.Metadata.FirstOrDefault(d => d.Type == "requiredlink");

                // Returns null when a site module has no requiredlink entry, unlike the empty
                // string the other branches return.
                return requiredlink?.Value;
            }
            
            return string.Empty;
        }
    }
}
