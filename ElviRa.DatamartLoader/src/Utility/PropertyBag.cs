/*
 * An ordered list of name/value pairs read by position; unlike a dictionary, it keeps insertion
 * order and allows repeated names.
 */
using System.Collections.Generic;

namespace ElviRa.Morpheus.Utility
{
	public class PropertyBag : List<KeyValuePair<string, object>>, Properties
	{
		public string GetName(int index)
		{
			return this[index].Key;
		}

		public object GetValue(int index)
		{
			return this[index].Value;
		}

		public KeyValuePair<string, object> GetProperty(int index)
		{
			return this[index];
		}

		public void Add(string name, object value)
		{
			Add(new KeyValuePair<string, object>(name, value));
		}
	}
}
