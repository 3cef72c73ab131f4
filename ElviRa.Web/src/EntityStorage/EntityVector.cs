using System.Collections.ObjectModel;

namespace ElviRa.EntityStorage.Impl {
	/// <summary>
	/// A list of entities owned by _thisEntity. An entity is held at most once: adding one that is
	/// already held does nothing, which ends the Connect calls between the two sides of a
	/// reciprocal relation. Connect and Disconnect run after each real addition and removal.
	/// </summary>
	public abstract class EntityVector<TOwner, T> : Collection<T>, Vector<T> {
		protected readonly TOwner _thisEntity;
		private readonly IEntityRepository _repository;

		protected EntityVector(TOwner thisEntity, IEntityRepository repository) {
			_thisEntity = thisEntity;
			_repository = repository;
		}

		protected abstract void Connect(T value);
		protected abstract void Disconnect(T value);

		protected override void SetItem(int index, T value) {
			if ((object)this[index] == (object)value)
				return;
			RemoveItem(index);
			InsertItem(index, value);
		}

		protected override void InsertItem(int index, T value) {
			if (Contains(value))
				return;
			base.InsertItem(index, value);
			Connect(value);
			_repository.AnnounceChanged();
		}

		protected override void RemoveItem(int index) {
			var value = this[index];
			base.RemoveItem(index);
			Disconnect(value);
			_repository.AnnounceChanged();
		}

		protected override void ClearItems() {
			while (Count > 0)
				RemoveItem(Count - 1);
		}
	}
}
