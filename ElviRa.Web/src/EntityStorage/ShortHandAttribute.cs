using System;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// Lets an entity be written as Type(value, ...): the values go to the named properties in
	/// order.
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface)]
	public sealed class ShortHandAttribute : System.Attribute {
		public ShortHandAttribute(params string[] properties) {
			Properties = properties;
		}
		public string[] Properties { get; private set; }
	}
}
