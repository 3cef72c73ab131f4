/*
 * Serializes and deserializes JSON with Newtonsoft, using settings chosen by JsonSerializerStyle,
 * or returns the serializer for a style.
 */
using Newtonsoft.Json;

namespace ElviRa.Web;

public interface IJsonSerializer
{
    JsonSerializer GetSerializerFor(JsonSerializerStyle style);

    T Deserialize<T>(string json, JsonSerializerStyle style);
    string Serialize(object value, JsonSerializerStyle style);
}
