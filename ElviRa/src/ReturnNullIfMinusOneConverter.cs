/*
 * Serializes int and nullable int values through Json.NET, writing -1 as JSON null and every other
 * value unchanged. Reading is not supported and throws.
 */
using System;
using Newtonsoft.Json;

/// <summary>
/// Writes an integer value of -1 as a JSON null.
/// </summary>
public class ReturnNullIfMinusOneConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(int) || objectType == typeof(int?);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        // A null value gives an empty int?, so HasValue guards the comparison and null is written
        // through WriteValue.
        int? number = value as int?;
        if (number.HasValue && number.Value == -1)
        {
            writer.WriteNull();
            return;
        }
        writer.WriteValue(value);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        throw new NotImplementedException("read converter not implemented");
    }
}
