namespace ElviRa.EntityStorage {
	/// <summary>
	/// Receives a space entity by entity: each property name is followed by one value, a list or
	/// an inline entity. A null value is written as null.
	/// </summary>
	public interface IEntityWriter {
		void BeginEntity(string type, string id);
		void Property(string name);
		void Value(string value);
		void BeginList();
		void EndList();
		void EndEntity();
	}
}
