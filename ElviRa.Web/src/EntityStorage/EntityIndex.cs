using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace ElviRa.EntityStorage.Impl {
	/// <summary>
	/// Entities of an owner looked up by the key GetKey reads from each at the time of the lookup.
	/// A key is held by one entry: an entry added, or renamed through its KeyChange event, under a
	/// key already taken replaces the entry held there.
	/// </summary>
	public abstract class EntityIndex<TOwner, TValue, TKey> : Index<TValue, TKey> where TValue : IEntity {
		protected readonly TOwner _thisEntity;
		private readonly IEntityRepository _repository;
		private readonly List<TValue> _items = new List<TValue>();

		protected EntityIndex(TOwner thisEntity, IEntityRepository repository) {
			_thisEntity = thisEntity;
			_repository = repository;
		}

		protected abstract TKey GetKey(TValue value);

		public TValue this[TKey key] {
			get {
				var index = Find(key);
				return index < 0 ? default(TValue) : _items[index];
			}
		}

		public int Count {
			get { return _items.Count; }
		}

		public bool Contains(TKey key) {
			return Find(key) >= 0;
		}

		public void Add(TValue value) {
			if (_items.Contains(value))
				return;
			var taken = Find(GetKey(value));
			if (taken >= 0)
				Remove(_items[taken]);
			_items.Add(value);
			Listen(value, true);
			_repository.AnnounceChanged();
		}

		public bool Remove(TValue value) {
			if (!_items.Remove(value))
				return false;
			Listen(value, false);
			_repository.AnnounceChanged();
			return true;
		}

		public IEnumerator<TValue> GetEnumerator() {
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		private int Find(TKey key) {
			var comparer = EqualityComparer<TKey>.Default;
			return _items.FindIndex(item => comparer.Equals(GetKey(item), key));
		}

		/// <summary>
		/// After the key has moved, an older entry under the new key gives way to the moved one.
		/// </summary>
		private void KeyChanged(IEntity entity, TKey oldKey, TKey newKey, ChangePhase phase) {
			if (phase != ChangePhase.After)
				return;
			var comparer = EqualityComparer<TKey>.Default;
			var other = _items.FindIndex(item => (object)item != (object)entity && comparer.Equals(GetKey(item), newKey));
			if (other >= 0)
				Remove(_items[other]);
		}

		private void Listen(TValue value, bool add) {
			foreach (var e in value.GetType().GetEvents(BindingFlags.Public | BindingFlags.Instance)) {
				if (e.EventHandlerType != typeof(KeyChange<TKey>))
					continue;
				KeyChange<TKey> handler = KeyChanged;
				if (add)
					e.AddEventHandler(value, handler);
				else
					e.RemoveEventHandler(value, handler);
			}
		}
	}
}
