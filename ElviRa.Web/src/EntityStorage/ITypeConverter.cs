using System;

namespace ElviRa.EntityStorage.Conversion {
	/// <summary>
	/// Stored text of property values. CanConvert is false for a type with no text form.
	/// </summary>
	public interface ITypeConverter {
		bool CanConvert(Type type);
		object FromString(Type type, string input);
		string ToString(Type type, object input);
	}
}
