using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// What the processors need to know of entity properties: the properties an implementation
	/// has through its entity interfaces, and the item type and Add of list properties (Vector
	/// and Index).
	/// </summary>
	internal static class EntityProperties {
		private static readonly Dictionary<Type, PropertyInfo[]> Cache = new Dictionary<Type, PropertyInfo[]>();

		public static PropertyInfo[] Of(Type implementation) {
			lock (Cache) {
				PropertyInfo[] properties;
				if (!Cache.TryGetValue(implementation, out properties)) {
					properties = implementation.GetInterfaces()
						.Where(i => i != typeof(IEntity) && typeof(IEntity).IsAssignableFrom(i))
						.SelectMany(i => i.GetProperties())
						.GroupBy(p => p.Name)
						.Select(g => g.First())
						.ToArray();
					Cache.Add(implementation, properties);
				}
				return properties;
			}
		}

		/// <summary>
		/// The item type of a Vector or Index type, or null for any other type.
		/// </summary>
		public static Type ItemType(Type type, out MethodInfo add) {
			add = null;
			if (!type.IsGenericType)
				return null;
			var definition = type.GetGenericTypeDefinition();
			var arguments = type.GetGenericArguments();
			if (definition == typeof(Vector<>))
				add = typeof(ICollection<>).MakeGenericType(arguments).GetMethod("Add");
			else if (definition == typeof(Index<,>))
				add = type.GetMethod("Add");
			return add == null ? null : arguments[0];
		}
	}
}
