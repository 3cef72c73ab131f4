using System;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// Marks an interface as an entity type; its name is the type name in stored text.
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface)]
	public sealed class EntityAttribute : System.Attribute {
	}
}
