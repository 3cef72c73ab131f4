/*
 * A write-only Newtonsoft converter for nullable doubles that outputs each value as a
 * single-precision float. Because CanRead is false, the serializer reads these values without it.
 */
using System;
using Newtonsoft.Json;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class DoubleToSingleJsonConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A non-null double? boxes to a plain double, so this unboxing cast succeeds.
            var dValue = (double)value;
            // Convert.ToSingle rounds to float precision before writing, which shortens long
            // decimal expansions in the JSON.
            writer.WriteValue(Convert.ToSingle(dValue));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
        }

        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanConvert(Type type)
        {
            // Matches only double?, so a plain double property is written at full precision.
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>) && type.GenericTypeArguments[0] == typeof(double);
        }
    }
}
