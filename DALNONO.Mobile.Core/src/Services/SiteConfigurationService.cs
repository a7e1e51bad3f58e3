/*
 * Fetches a site's module configuration over GraphQL and models it as sites, modules and metadata
 * type/value pairs. SiteConfigurationService builds a query with the lowercased site code and
 * hands it to the GraphQLBase helpers, which map the "site" field onto SiteConfiguration. Each
 * SiteModule then resolves a display icon. A hex-encoded "icon" metadata entry takes priority;
 * otherwise a glyph is picked from a fixed table keyed by the module's Type. Page type and
 * instance are runtime-only state that is set from outside and kept out of binary serialization.
 */
using DALNONO.Mobile.Core.ConstDefinitions;
using DALNONO.Mobile.Core.Helpers;
using DALNONO.Mobile.Core.Rest.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace DALNONO.Mobile.Core.Services
{
    [Serializable]
    public class SiteVariables
    {
        [JsonProperty("code")]
        public string Code { get; set; }
    }

    [Serializable]
    public class SiteConfigurationContainer
    {
        [JsonProperty("sites")]
        public List<SiteConfiguration> Sites { get; set; }
    }

    [Serializable]
    public class SiteConfiguration
    {
        [JsonProperty("modules")]
        public List<SiteModule> Modules { get; set; }
    }

    [Serializable]
    public class SiteModule : IModuleType
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("metadata")]
        public List<ModuleMetadata> Metadata { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// NonSerialized keeps this runtime-only value out of binary serialization. Only code in
        /// the same assembly can set it through PageType.
        /// </summary>
        [NonSerialized]
        private Type pageType;

        public Type PageType
        {
            get { return pageType; }
            internal set { pageType = value; }
        }

        [NonSerialized]
        private object instance;

        /// <summary>
        /// Code outside the assembly stores the object through SetInstance, because the Instance
        /// setter is internal. Both write the same non-serialized field.
        /// </summary>
        public void SetInstance(object instance)
        {
            this.instance = instance;
        }

        public object Instance { get { return this.instance; } internal set { this.instance = value; } }

        /// <summary>
        /// Reads the string as pairs of hex digits, one byte per pair, and decodes the bytes as
        /// big-endian UTF-16. For example, "0041" gives bytes 0x00 and 0x41 and returns "A". An
        /// odd-length string throws when the last Substring runs past the end, and a non-hex digit
        /// makes Convert.ToByte throw.
        /// </summary>
        private string ConvertToUnicode(string hexString)
        {
            int hexLength = hexString.Length;
            // convert the string into bytes
            byte[] allBytes = new byte[hexLength / 2];
            for (int i = 0; i < hexLength; i += 2)
                allBytes[i / 2] = Convert.ToByte(hexString.Substring(i, 2), 16);

            // retrieve the string from the bytes
            return System.Text.Encoding.BigEndianUnicode.GetString(allBytes, 0, allBytes.Length);
        }

        public object GetMetadata()
        {
            return Metadata;
        }

        string _icon;
        /// <summary>
        /// The getter does its work on every read. A non-empty "icon" metadata value is decoded and
        /// overwrites _icon each time. The Type table applies only while _icon is still empty, and
        /// its result then stays in _icon for later reads. Decode errors are not caught and surface
        /// from the getter.
        /// </summary>
        public string Icon 
        { 
            get
            {
                if (Metadata != null)
                {
                    // Only the first metadata entry whose Type is exactly "icon" is used, and the
                    // comparison is case-sensitive.
                    var iconItem = Metadata.FirstOrDefault(x => x.Type == "icon");
                    if(iconItem != null)
                    {
                        if(iconItem.Value != null)
                        {
                            string value = iconItem.Value;                          
                            if (!string.IsNullOrEmpty(value))
                            {
                                _icon = ConvertToUnicode(value).ToString();
                            }
                        }
                    }
                }

                if (string.IsNullOrEmpty(_icon))
                {
                    // Type matching is exact and case-sensitive, and several types share one
                    // glyph. An unlisted or null Type falls to the default case, so this branch
                    // always leaves _icon non-empty.
                    switch (Type)
                    {
                        case "settings":
                            _icon = "\ue9BA";
                            break;
                        case "deliveries":
                            _icon = "\ue9A4";
                            break;
                        case "pronestor":
                            _icon = "\ue960";
                            break;
                        case "fault-report":
                            _icon = "\ue9B2";
                            break;
                        case "kista-foodbycoor":
                        case "foodbycoor":
                            _icon = "\ue97E";
                            break;
                        case "news":
                            _icon = "\ue990";
                            break;
                        case "contacts":
                            _icon = "\ue907";
                            break;
                        case "calvalin-kista-bikeservice":
                        case "bike-service":
                            _icon = "\ue9B6";
                            break;
                        case "calvalin-kista-faq":
                        case "faq":
                            _icon = "\ue956";
                            break;
                        case "myteam":
                            _icon = "\ue913";
                            break;
                        case "calvalin-kista-map":
                        case "map":
                            _icon = "\ue984";
                            break;
                        case "pac-smartassistant":
                            _icon = "\ue92c";
                            break;
                        case "calvalin-kista-parking":
                        case "parking":
                            _icon = "\ue903";
                            break;
                        default:
                            _icon = "\ue926";
                            break;
                    }
                }

                return _icon;
            }
            set
            {
                // Null or empty values are ignored, so this setter can't clear the icon. A value
                // set here is still overwritten on the next read when metadata carries an icon.
                if(!string.IsNullOrEmpty(value))
                {
                    _icon = value;
                }
            }
        }

    }

    [Serializable]
    public class ModuleMetadata
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    public class SiteConfigurationService : GraphQLBase
    {
        /// <summary>
        /// The token is read from Settings on each call, so a refreshed token is used without
        /// rebuilding the service.
        /// </summary>
        public override string GetBearerToken()
        {
            return Settings.MWAccessToken;
        }

        /// <summary>
        /// The query takes one String variable, $code, and asks for the site's name and for each
        /// module's name, type and metadata type/value pairs. These field names must match the
        /// JsonProperty names on the model classes for the mapping to fill them.
        /// </summary>
        string siteConfigQuery = "query ($code: String) {\n  site(siteCode: $code) {\n    name\n    modules {\n      name\n      metadata {\n        type\n        value\n      }\n      type\n    }\n  }\n}\n";

        public SiteConfigurationService() : base(ConstDefinition.GRAPH_QL_URL)
        {
        }

        public async Task<SiteConfiguration> GetSiteConfiguration(string code, Action<SiteConfiguration> onUpdate)
        {
            // A null or empty code returns null without sending any request.
            if (string.IsNullOrEmpty(code))
            {
                return null;
            }

            string key = "siteConfig2" + (Settings.IsEmailAuthenticated ? "ad" : "_") + code;

            // SiteVariables serializes Code as "code" to fill $code. Lowercasing it means "North"
            // and "north" query the same site.
            StringContent query = MakeQuery(siteConfigQuery, new SiteVariables { Code = code.ToLower() });
            // "site" names the query's root field, which is the part of the response mapped onto
            // SiteConfiguration.
            return await GetType<SiteConfiguration>(query, "site");
        }
    }
}
