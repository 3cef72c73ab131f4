namespace ElviRa.EntityStorage {
	/// <summary>
	/// What an entity implementation sees of the space that holds it: it reports each change, so
	/// the space can count revisions and have its store flushed.
	/// </summary>
	public interface IEntityRepository {
		void AnnounceChanged();
	}
}
