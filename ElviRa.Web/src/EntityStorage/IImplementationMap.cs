using System;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// Joins entity interfaces, the names they are written under, and the classes that implement
	/// them.
	/// </summary>
	public interface IImplementationMap {
		/// <summary>The entity interface written under the name, or null.</summary>
		Type GetEntityType(string name);
		/// <summary>Makes an instance of the class implementing the entity interface.</summary>
		IEntity Create(Type entityType, string id, IEntityRepository repository);
	}
}
