/*
 * Scans the loadable types of one assembly for ImplementsEntity attributes and records, for each
 * entity interface, the class to instantiate and the simple name it is written under. Create looks
 * up the class and calls its (string id, IEntityRepository repository) constructor by reflection,
 * public or not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElviRa.Utility.Extensions;
using ElviRa.EntityStorage.Impl;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// Built from the classes of an assembly marked ImplementsEntity. An interface is written under
	/// its simple name.
	/// </summary>
	public class ImplementationMap : IImplementationMap {
		private readonly Dictionary<Type, Type> _implementations = new Dictionary<Type, Type>();
		private readonly Dictionary<string, Type> _names = new Dictionary<string, Type>();

		public ImplementationMap(Assembly assembly) {
			foreach (var type in assembly.LoadableTypes()) {
				foreach (ImplementsEntityAttribute attribute in type.GetCustomAttributes(typeof(ImplementsEntityAttribute), false)) {
					// The first class found for an interface is used; later ones are skipped.
					if (_implementations.ContainsKey(attribute.Entity))
						continue;
					_implementations.Add(attribute.Entity, type);
					// Names are simple type names, so of two interfaces sharing one, GetEntityType
					// returns only the first registered.
					if (!_names.ContainsKey(attribute.Entity.Name))
						_names.Add(attribute.Entity.Name, attribute.Entity);
				}
			}
		}

		public Type GetEntityType(string name) {
			Type type;
			return _names.TryGetValue(name, out type) ? type : null;
		}

		public IEntity Create(Type entityType, string id, IEntityRepository repository) {
			Type implementation;
			if (!_implementations.TryGetValue(entityType, out implementation))
				throw new ArgumentException("No implementation of entity " + entityType.FullName);
			// The argument array picks the matching constructor; a class without one makes
			// Activator throw MissingMethodException.
			return (IEntity)Activator.CreateInstance(implementation,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
				new object[] { id, repository }, null);
		}
	}
}
