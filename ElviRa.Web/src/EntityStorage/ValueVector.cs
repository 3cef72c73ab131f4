using System.Collections.ObjectModel;

namespace ElviRa.EntityStorage.Impl {
	/// <summary>
	/// A list of plain values (strings, oids, colors); it may hold a value more than once. Every
	/// change is reported to the repository.
	/// </summary>
	public class ValueVector<T> : Collection<T>, Vector<T> {
		private readonly IEntityRepository _repository;

		public ValueVector(IEntityRepository repository) {
			_repository = repository;
		}

		protected override void SetItem(int index, T value) {
			base.SetItem(index, value);
			_repository.AnnounceChanged();
		}

		protected override void InsertItem(int index, T value) {
			base.InsertItem(index, value);
			_repository.AnnounceChanged();
		}

		protected override void RemoveItem(int index) {
			base.RemoveItem(index);
			_repository.AnnounceChanged();
		}

		protected override void ClearItems() {
			if (Count == 0)
				return;
			base.ClearItems();
			_repository.AnnounceChanged();
		}
	}
}
