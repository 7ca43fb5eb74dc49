/*
 * Shared Newtonsoft.Json settings for the models' FromJson methods: $type-style metadata is
 * ignored, date strings are not auto-parsed, and zone-less ISO dates bound to DateTime read as
 * UTC.
 */
using Newtonsoft.Json.Converters;
using System.Globalization;
using Newtonsoft.Json;

namespace ALNOVEX.Mobile.HealthDataManager.Models.DTO
{
    internal static class Converter
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            },
        };
    }
}
