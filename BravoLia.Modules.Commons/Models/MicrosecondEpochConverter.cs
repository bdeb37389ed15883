/*
 * Converts DateTime to and from a JSON integer of microseconds since the Unix epoch, for
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BravoLia.Modules.Commons.Models
{
    public class MicrosecondEpochConverter : DateTimeConverterBase
    {
        private static readonly DateTime _epoch = DateTime.UnixEpoch;

        /// <summary>
        /// Dividing ticks by ten drops sub-microsecond detail: one second past the epoch is
        /// 10,000,000 ticks, written as 1000000.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
        {
            // Ticks are tenths of a microsecond.
            writer.WriteRawValue(((((DateTime)value) - _epoch).Ticks / 10).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
        {
            if (reader.Value == null)
                return null;

            // Scales back to ticks, so 1000000 returns the epoch plus one second.
            return _epoch.AddTicks((long)reader.Value * 10);
        }
    }
}
