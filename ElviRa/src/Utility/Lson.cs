using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElviRa.Utility
{
	/// <summary>
	/// Lenient JSON ("Lson"): property names may be unquoted and strings single-quoted. An object
	/// parses to an IDictionary, an array to an IList and a scalar to its value. Text that does not
	/// start with '{' or '[' is not JSON and comes back as the string itself.
	/// </summary>
	public class Lson
	{
		public static readonly Lson Default = new Lson();

		public object Parse(string text)
		{
			if (text == null)
				return null;
			string trimmed = text.TrimStart();
			if (trimmed.Length == 0 || (trimmed[0] != '{' && trimmed[0] != '['))
				return text;
			return Parse(new StringReader(text));
		}

		public object Parse(TextReader reader)
		{
			using (var json = new JsonTextReader(reader) { DateParseHandling = DateParseHandling.None })
			{
				return ToObject(JToken.ReadFrom(json));
			}
		}

		private static object ToObject(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					var dict = new Dictionary<string, object>();
					foreach (JProperty property in ((JObject)token).Properties())
						dict[property.Name] = ToObject(property.Value);
					return dict;
				case JTokenType.Array:
					var list = new ArrayList();
					foreach (JToken item in (JArray)token)
						list.Add(ToObject(item));
					return list;
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return ((JValue)token).Value;
			}
		}
	}
}
