using System;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// Names the Indexable property of the entries that an Index property is keyed on.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class IndexByAttribute : System.Attribute {
		public IndexByAttribute(string property) {
			Property = property;
		}
		public string Property { get; private set; }
	}
}
