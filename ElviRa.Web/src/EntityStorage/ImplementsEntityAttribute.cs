using System;

namespace ElviRa.EntityStorage.Impl {
	/// <summary>
	/// Marks the class that the space makes for an entity interface. The class needs a constructor
	/// (string id, IEntityRepository repository).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ImplementsEntityAttribute : System.Attribute {
		public ImplementsEntityAttribute(Type entity) {
			Entity = entity;
		}
		public Type Entity { get; private set; }
	}
}
