namespace ElviRa.EntityStorage.Conversion {
	/// <summary>
	/// Turns values of one type into stored text and back.
	/// </summary>
	public interface IConverter {
		object FromString(string input);
		string ToString(object input);
	}
}
