/*
 * Extension methods copy an object's properties to and from registry values under one key, each
 * value named after its property. Loading iterates PropertySetter<T> and saving iterates
 * PropertyGetter<T>, both indexed from zero to their Count.
 */
using ElviRa.Morpheus.Setup.Utility;
using ElviRa.Morpheus.Utility;
using System;

namespace ElviRa.Morpheus.Setup
{
	/// <summary>
	/// Copies an object's properties to or from registry values named after the properties.
	/// </summary>
	public static class RegistryLoaderExtension
	{
		/// <summary>
		/// T is inferred from the compile-time type at the call site, so the properties used are
		/// the ones looked up for T, not for the object's runtime type.
		/// </summary>
		public static void LoadFromRegistry<T>(this T t, string key)
		{
			RegistryLoader<T>.Load(t, key);
		}

		public static void SaveToRegistry<T>(this T t, string key)
		{
			RegistrySaver<T>.Save(t, key);
		}

		private static class RegistryLoader<T>
		{
			public static void Load(T t, string key)
			{
				foreach (var i in PropertySetter<T>.Count.Do())
				{
					var propertyName = PropertySetter<T>.GetName(i);
					var value = Reg.Default.GetValue(key, propertyName);
					// Missing registry values leave the property unchanged.
					if (value != null)
						PropertySetter<T>.SetValue(t, i, value);
				}
			}
		}

		private static class RegistrySaver<T>
		{
			public static void Save(T t, string key)
			{
				foreach (var i in PropertyGetter<T>.Count.Do())
				{
					var propertyName = PropertyGetter<T>.GetName(i);
					var value = PropertyGetter<T>.GetValue(t, i);
					// Unlike loading, saving has no null check.
					Reg.Default.SetValue(key, propertyName, value);
				}
			}
		}
	}
}
