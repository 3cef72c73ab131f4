using System;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// Names the property on the other side of a two-way relation. A single reference marked
	/// Reciprocal is restored through the list on the other side, so it is not written.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ReciprocalAttribute : System.Attribute {
		public ReciprocalAttribute(string property) {
			Property = property;
		}
		public string Property { get; private set; }
	}
}
