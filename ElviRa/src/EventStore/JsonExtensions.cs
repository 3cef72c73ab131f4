/*
 * Extension helpers that read and write JSON with one shared settings object, omitting null-valued
 * members and writing enums as names. Each overload wraps its input one layer down until a
 * JsonReader or JsonWriter is reached, disposing each wrapper it creates.
 */
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ElviRa.EventStore
{
    public static class JsonExtensions
    {
        static JsonExtensions()
        {
            _settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                Converters = { new StringEnumConverter() }
            };
        }

        private static readonly JsonSerializerSettings _settings;

        private static JsonSerializer GetJsonSerializer()
        {
            // A new serializer is built per call from the shared settings.
            return JsonSerializer.Create(_settings);
        }

        public static T FromJson<T>(this byte[] bytes)
        {
            using (var ms = new MemoryStream(bytes))
            {
                return FromJson<T>(ms);
            }
        }

        public static T FromJson<T>(Stream stream)
        {
            // Disposing the StreamReader also closes the stream passed in.
            using (var textReader = new StreamReader(stream, Encoding.UTF8))
            {
                return FromJson<T>(textReader);
            }
        }

        public static T FromJson<T>(TextReader textReader)
        {
            using (var jsonReader = new JsonTextReader(textReader))
            {
                return FromJson<T>(jsonReader);
            }
        }

        public static T FromJson<T>(JsonReader jsonReader)
        {
            var ser = GetJsonSerializer();
            return ser.Deserialize<T>(jsonReader);
        }

        public static byte[] ToJsonBytes(this object value)
        {
            using (var ms = new MemoryStream())
            {
                ToJson(value, ms);
                // ToArray still works after disposing the writer in ToJson closed ms; the bytes
                // begin with a UTF-8 byte order mark, which StreamWriter with Encoding.UTF8 writes
                // to an empty stream.
                return ms.ToArray();
            }
        }

        public static void ToJson(this object value, Stream stream)
        {
            // Disposing the writer flushes it and closes the caller's stream.
            using (var textWriter = new StreamWriter(stream, Encoding.UTF8))
            {
                value.ToJson(textWriter);
            }
        }

        public static void ToJson(this object value, TextWriter textWriter)
        {
            using (JsonWriter jsonWriter = new JsonTextWriter(textWriter))
            {
                ToJson(value, jsonWriter);
            }
        }

        public static void ToJson(this object value, JsonWriter jsonWriter)
        {
            var ser = GetJsonSerializer();
            ser.Serialize(jsonWriter, value);
        }
    }
}
