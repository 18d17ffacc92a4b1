/*
 * Serializes Version as its dotted string, such as 1.2.3, and parses it back.
 */
using Newtonsoft.Json;
using System;

namespace AutoUpdater.Common.JsonConverters
{
    public class VersionJsonConverter : JsonConverter<Version>
    {
        /// <summary>
        /// Version.Parse needs two to four numeric parts, so "1" throws.
        /// </summary>
        public override Version ReadJson(JsonReader reader, Type objectType, Version existingValue, bool hasExistingValue, JsonSerializer serializer)
            => Version.Parse(reader.Value.ToString());

        public override void WriteJson(JsonWriter writer, Version value, JsonSerializer serializer)
            => writer.WriteValue(value.ToString());
    }
}
