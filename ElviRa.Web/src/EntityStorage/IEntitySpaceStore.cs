namespace ElviRa.EntityStorage {
	/// <summary>
	/// Entity spaces kept per numeric owner, such as one per member.
	/// </summary>
	public interface IEntitySpaceStore {
		IEntitySpace this[int id] { get; }
	}
}
