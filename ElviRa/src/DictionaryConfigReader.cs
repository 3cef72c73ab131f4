/*
 * Reads typed configuration values from an IDictionary, converting the stored object to bool,
 * string or int and returning the caller's default when the entry is null.
 */
using System.Collections;
using Newtonsoft.Json;
using ElviRa.SystemConfig;

namespace ElviRa
{
	public class DictionaryConfigReader : IConfigReader
	{
		private IDictionary _dictionary;
		public DictionaryConfigReader(IDictionary dictionary)
		{
			_dictionary = dictionary;
		}

		public bool GetBool(string key, bool @default)
		{
			object val = _dictionary[key];
			if (val != null)
				return System.Convert.ToBoolean(val);
			return @default;
		}

		public string GetString(string key, string @default)
		{
			object val = _dictionary[key];
			if (val != null)
				return val.ToString();
			return @default;
		}

		public int GetInt(string key, int @default)
		{
			object val = _dictionary[key];
			// Non-numeric text such as "abc" throws FormatException rather than falling back to
			// the default.
			if (val != null)
				return System.Convert.ToInt32(val);
			return @default;
		}

		public string GetEncryptedString(string key, string @default, CryptoType cryptoType)
		{
			// Delegates to GetString, so the value comes back exactly as stored.
			return GetString(key, @default);
		}
	}
}
