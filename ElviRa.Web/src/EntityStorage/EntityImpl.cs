namespace ElviRa.EntityStorage.Impl {
	/// <summary>
	/// Base of the entity classes: holds the ID and the repository, and reports every change of a
	/// property to the repository.
	/// </summary>
	public abstract class EntityImpl<T> : IEntity where T : IEntity {
		private readonly string _id;
		private readonly IEntityRepository _repository;

		protected EntityImpl(string id, IEntityRepository repository) {
			_id = id;
			_repository = repository;
		}

		public string ID {
			get { return _id; }
		}

		public string Type {
			get { return typeof(T).Name; }
		}

		protected void AnnounceChanged() {
			_repository.AnnounceChanged();
		}

		public override string ToString() {
			return Type + " " + _id;
		}
	}
}
