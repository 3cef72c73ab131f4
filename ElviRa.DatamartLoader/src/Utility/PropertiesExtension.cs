/*
 * Wraps any object, such as an anonymous object, as a name-to-value dictionary.
 */
using System.Collections.Generic;

namespace ElviRa.Morpheus.Utility
{
	public static class PropertiesExtension
	{
		public static IDictionary<string, object> Properties<T>(this T @this)
		{
			return new Properties<T>(@this);
		}
	}
}
