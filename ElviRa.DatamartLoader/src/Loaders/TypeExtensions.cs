using System;

namespace ElviRa.Morpheus.Loaders
{
	public static class TypeExtensions
	{
		public static string GetFriendlyName(this Type type)
		{
			// FullName is null for generic parameters and open generic types; this expects a
			// concrete class.
			var fullName = type.FullName;
			// Remove namespace and replace nested classes
			return fullName.Substring(fullName.LastIndexOf('.') + 1).Replace('+', '.');
		}
	}
}
