using System.Collections;
using System.Collections.Generic;

namespace ElviRa.EntityStorage.Impl {
	/// <summary>
	/// A list of entities owned by _thisEntity. An entity is held at most once: adding one that is
	/// already held does nothing, which ends the Connect calls between the two sides of a
	/// reciprocal relation. Connect and Disconnect run after each real addition and removal.
	/// </summary>
	public abstract class EntityVector<TOwner, T> : Vector<T> {
		protected readonly TOwner _thisEntity;
		private readonly IEntityRepository _repository;
		private readonly List<T> _items = new List<T>();

		protected EntityVector(TOwner thisEntity, IEntityRepository repository) {
			_thisEntity = thisEntity;
			_repository = repository;
		}

		protected abstract void Connect(T value);
		protected abstract void Disconnect(T value);

		public T this[int index] {
			get { return _items[index]; }
			set {
				var old = _items[index];
				if ((object)old == (object)value)
					return;
				RemoveAt(index);
				Insert(index, value);
			}
		}

		public int Count {
			get { return _items.Count; }
		}

		public bool IsReadOnly {
			get { return false; }
		}

		public void Add(T value) {
			Insert(_items.Count, value);
		}

		public void Insert(int index, T value) {
			if (_items.Contains(value))
				return;
			_items.Insert(index, value);
			Connect(value);
			_repository.AnnounceChanged();
		}

		public bool Remove(T value) {
			var index = _items.IndexOf(value);
			if (index < 0)
				return false;
			RemoveAt(index);
			return true;
		}

		public void RemoveAt(int index) {
			var value = _items[index];
			_items.RemoveAt(index);
			Disconnect(value);
			_repository.AnnounceChanged();
		}

		public void Clear() {
			while (_items.Count > 0)
				RemoveAt(_items.Count - 1);
		}

		public bool Contains(T value) {
			return _items.Contains(value);
		}

		public int IndexOf(T value) {
			return _items.IndexOf(value);
		}

		public void CopyTo(T[] array, int arrayIndex) {
			_items.CopyTo(array, arrayIndex);
		}

		public IEnumerator<T> GetEnumerator() {
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}
}
