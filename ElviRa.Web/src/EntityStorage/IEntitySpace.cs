using System;
using System.Collections.Generic;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// A set of entities keyed by ID. Revision grows with every change, and HasChanged is raised
	/// after it grows.
	/// </summary>
	public interface IEntitySpace : IEnumerable<IEntity> {
		int Revision { get; }
		event EventHandler HasChanged;

		bool Exists(string id);
		/// <summary>True if the ID is held by an entity of type T.</summary>
		bool Exists<T>(string id) where T : IEntity;
		/// <summary>True if any entity of type T is held.</summary>
		bool Exists<T>() where T : IEntity;
		/// <summary>Throws KeyNotFoundException for an unknown ID.</summary>
		T Get<T>(string id) where T : IEntity;
		/// <summary>All entities of type T, in the order they were made.</summary>
		IEnumerable<T> Get<T>() where T : IEntity;
		/// <summary>Makes an entity of type T under the ID, replacing any held there.</summary>
		T New<T>(string id) where T : IEntity;
		/// <summary>Makes an entity of type T under a new unique ID.</summary>
		T New<T>() where T : IEntity;
		IEntity New(Type type, string id);
		void Delete(string id);
		/// <summary>Deletes every entity.</summary>
		void Clear();
	}
}
