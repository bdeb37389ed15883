/*
 * Converts DateTime to and from a JSON number of milliseconds since the Unix epoch, for
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BravoLia.Modules.Commons.Models
{
    public class MillisecondEpochConverter : DateTimeConverterBase
    {
        private static readonly DateTime _epoch = DateTime.UnixEpoch;

        public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
        {
            // TotalMilliseconds is a double, so fractions are kept: a quarter millisecond past the
            // epoch is written as 0.25.
            writer.WriteRawValue((((DateTime)value) - _epoch).TotalMilliseconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
        {
            if (reader.Value == null)
                return null;

            return _epoch.AddMilliseconds(Convert.ToDouble(reader.Value, System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
