using System;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// Marks a property that an Index may key on; its setter raises a KeyChange event.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class IndexableAttribute : System.Attribute {
	}
}
