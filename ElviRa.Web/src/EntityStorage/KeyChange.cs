namespace ElviRa.EntityStorage {
	/// <summary>
	/// Raised by an entity around a change of a key property (one marked Indexable), once in each
	/// phase, so an index can refile the entity.
	/// </summary>
	public delegate void KeyChange<K>(IEntity entity, K oldKey, K newKey, ChangePhase phase);
}
