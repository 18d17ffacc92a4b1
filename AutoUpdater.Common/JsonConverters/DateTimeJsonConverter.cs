/*
 * Serializes DateTime as a date-only yyyy-MM-dd string, so the time of day is dropped on write and
 * reads back as midnight.
 */
using Newtonsoft.Json;
using System;

namespace AutoUpdater.Common.JsonConverters
{
    public class DateTimeJsonConverter : JsonConverter<DateTime>
    {
        public const string FORMAT = "yyyy-MM-dd";

        /// <summary>
        /// Input in any other layout throws FormatException.
        /// </summary>
        public override DateTime ReadJson(JsonReader reader, Type objectType, DateTime existingValue, bool hasExistingValue, JsonSerializer serializer)
            => DateTime.ParseExact(reader.Value.ToString(), FORMAT, null);

        public override void WriteJson(JsonWriter writer, DateTime value, JsonSerializer serializer)
            => writer.WriteValue(value.ToString(FORMAT));
    }
}
