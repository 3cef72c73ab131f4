/*
 * Converts objects to and from JSON with Newtonsoft.Json, using one of a fixed set of settings
 * chosen by style. A static table maps each style to settings built once in the static
 * constructor. Each call to GetSerializerFor, Deserialize or Serialize builds a new JsonSerializer
 * from those settings. A style with no entry in the table throws
 * UnknownJsonSerializerStyleMapping.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using ElviRa.Web;

namespace ElviRa.DocumentStorage {
	public class UnknownJsonSerializerStyleMapping : Exception {
	}

	public class V1JsonSerializer : IJsonSerializer {
		/// <summary>
		/// Settings are shared by every instance and never change after the static constructor.
		/// </summary>
		private static readonly Dictionary<JsonSerializerStyle, JsonSerializerSettings> Settings;

		static V1JsonSerializer() {
			// WebApiStyle and MvcStyle camel-case property names, while FullCaseWebApiStyle and
			// ImportStyle keep them as declared. Only the two indented styles leave out UTC dates
			// and enum-as-string conversion. PublishedPayloadStyle skips reference loops instead
			// of failing on them.
			Settings = new Dictionary<JsonSerializerStyle, JsonSerializerSettings> {
				{JsonSerializerStyle.WebApiStyle, new JsonSerializerSettings {
					DateTimeZoneHandling = DateTimeZoneHandling.Utc,
					ContractResolver = new CamelCasePropertyNamesContractResolver(),
					Converters = new JsonConverter[] { new StringEnumConverter() }
				}},
				{JsonSerializerStyle.FullCaseWebApiStyle, new JsonSerializerSettings {
					DateTimeZoneHandling = DateTimeZoneHandling.Utc,
					Converters = new JsonConverter[] { new StringEnumConverter() }
				}},
				{JsonSerializerStyle.MvcStyle, new JsonSerializerSettings {
					DateTimeZoneHandling = DateTimeZoneHandling.Utc,
					ContractResolver = new CamelCasePropertyNamesContractResolver(),
					Formatting = Formatting.None,
					Converters = new JsonConverter[] { new StringEnumConverter() }
				}},
				{JsonSerializerStyle.ImportStyle, new JsonSerializerSettings {
					DateTimeZoneHandling = DateTimeZoneHandling.Utc,
					Formatting = Formatting.None,
					Converters = new JsonConverter[] { new StringEnumConverter() }
				}},
				{JsonSerializerStyle.ProfileConfigurationStyle, new JsonSerializerSettings {
					Formatting = Formatting.Indented,
				}},
				{JsonSerializerStyle.PublishedPayloadStyle, new JsonSerializerSettings {
					Formatting = Formatting.Indented,
					ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
				}}};
		}

		private static JsonSerializerSettings ToSettings(JsonSerializerStyle x) {
			// For example, a style value cast from an int with no entry here reaches the throw
			// below.
			if (Settings.TryGetValue(x, out var it)) {
				return it;
			}
			throw new UnknownJsonSerializerStyleMapping();
		}

		private static JsonSerializer CreateJsonSerializer(JsonSerializerStyle style) {
			return JsonSerializer.Create(ToSettings(style));
		}

		/// <summary>
		/// Each call returns a new serializer built from the shared settings for the style.
		/// </summary>
		public JsonSerializer GetSerializerFor(JsonSerializerStyle style) {
			return CreateJsonSerializer(style);
		}

		public T Deserialize<T>(string json, JsonSerializerStyle style) {
			// A null json string makes StringReader throw; ConfigRepository checks for null before
			// calling this.
			using (var sr = new StringReader(json))
			using (var reader = new JsonTextReader(sr)) {
				return CreateJsonSerializer(style).Deserialize<T>(reader);
			}
		}

		public string Serialize(object value, JsonSerializerStyle style) {
			// The 255 is only a starting capacity; the buffer grows as needed.
			var buffer = new StringBuilder(255);
			var serializer = CreateJsonSerializer(style);
			using (var sw = new StringWriter(buffer, CultureInfo.InvariantCulture))
			using (var jsonWriter = new JsonTextWriter(sw)) {
				// The writer's formatting must be copied, because JsonSerializer.Serialize does
				// not set it on a writer it is given.
				jsonWriter.Formatting = serializer.Formatting;
				serializer.Serialize(jsonWriter, value);
			}

			// The buffer is read only after the using blocks end, when disposing the writers has
			// flushed all output into it.
			return buffer.ToString();
		}
	}
}
