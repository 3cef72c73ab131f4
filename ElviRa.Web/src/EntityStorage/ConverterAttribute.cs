using System;

namespace ElviRa.EntityStorage.Conversion {
	/// <summary>
	/// Marks a ConverterImpl class as the text form of the given type; TypeConverter finds it in
	/// the assembly it scans.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ConverterAttribute : System.Attribute {
		public ConverterAttribute(Type type) {
			Type = type;
		}
		public Type Type { get; private set; }
	}
}
