using System.Collections;
using System.Collections.Generic;

namespace ElviRa.EntityStorage.Impl {
	/// <summary>
	/// A list of plain values (strings, oids, colors); it may hold a value more than once. Every
	/// change is reported to the repository.
	/// </summary>
	public class ValueVector<T> : Vector<T> {
		private readonly IEntityRepository _repository;
		private readonly List<T> _items = new List<T>();

		public ValueVector(IEntityRepository repository) {
			_repository = repository;
		}

		public T this[int index] {
			get { return _items[index]; }
			set {
				_items[index] = value;
				_repository.AnnounceChanged();
			}
		}

		public int Count {
			get { return _items.Count; }
		}

		public bool IsReadOnly {
			get { return false; }
		}

		public void Add(T value) {
			_items.Add(value);
			_repository.AnnounceChanged();
		}

		public void Insert(int index, T value) {
			_items.Insert(index, value);
			_repository.AnnounceChanged();
		}

		public bool Remove(T value) {
			if (!_items.Remove(value))
				return false;
			_repository.AnnounceChanged();
			return true;
		}

		public void RemoveAt(int index) {
			_items.RemoveAt(index);
			_repository.AnnounceChanged();
		}

		public void Clear() {
			if (_items.Count == 0)
				return;
			_items.Clear();
			_repository.AnnounceChanged();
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
