namespace ElviRa.EntityStorage {
	/// <summary>
	/// Base of every stored entity. An entity is found in its space by ID; Type is the name of the
	/// entity interface it was made as, the name it is written under.
	/// </summary>
	public interface IEntity {
		string ID { get; }
		string Type { get; }
	}
}
