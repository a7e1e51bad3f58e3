using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DALNONO.Mobile.Core.PronestorModels
{
    /// <summary>
    /// JSON settings of the room models: ISO dates, offsets kept as sent.
    /// </summary>
    internal static class Converter
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters = { new IsoDateTimeConverter { DateTimeStyles = System.Globalization.DateTimeStyles.AssumeUniversal } }
        };
    }
}
