using System;

namespace ElviRa {
	/// <summary>
	/// Marks a member that overrides the behaviour of an ancestor class on purpose.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false)]
	public sealed class AncestorOverrideAttribute : System.Attribute {
	}
}
