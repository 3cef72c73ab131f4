/*
 * Holds entities in a dictionary by ID and in a list in the order they were made, both guarded by
 * one lock on the dictionary. New asks the implementation map for an instance with this space as
 * its repository, so changes made inside entities come back through
 * IEntityRepository.AnnounceChanged. Each New, each Delete of a held ID, each Clear of a non-empty
 * space and each such announcement increments the revision and then raises HasChanged, outside the
 * lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// Entities kept in memory by ID, in the order they were made. Each change of an entity held
	/// here, and each New and Delete, raises Revision and then HasChanged.
	/// </summary>
	public class EntitySpace : IEntitySpace, IEntityRepository {
		private readonly IImplementationMap _map;
		/// <summary>
		/// _entities and _order hold the same entities; _order keeps creation order for
		/// Get&lt;T&gt;() and enumeration.
		/// </summary>
		private readonly Dictionary<string, IEntity> _entities = new Dictionary<string, IEntity>();
		private readonly List<IEntity> _order = new List<IEntity>();
		private int _revision;

		public EntitySpace(IImplementationMap map) {
			_map = map;
		}

		public int Revision {
			get { return _revision; }
		}

		public event EventHandler HasChanged;

		public bool Exists(string id) {
			lock (_entities)
				return _entities.ContainsKey(id);
		}

		public bool Exists<T>(string id) where T : IEntity {
			IEntity entity;
			lock (_entities)
				return _entities.TryGetValue(id, out entity) && entity is T;
		}

		public bool Exists<T>() where T : IEntity {
			lock (_entities)
				return _order.OfType<T>().Any();
		}

		public T Get<T>(string id) where T : IEntity {
			IEntity entity;
			// The cast runs after the lock, so an entity of another type under the ID throws
			// InvalidCastException, not KeyNotFoundException.
			lock (_entities) {
				if (!_entities.TryGetValue(id, out entity))
					throw new KeyNotFoundException("No entity " + id);
			}
			return (T)entity;
		}

		public IEnumerable<T> Get<T>() where T : IEntity {
			// ToList inside the lock gives callers a snapshot rather than the live list.
			lock (_entities)
				return _order.OfType<T>().ToList();
		}

		public T New<T>(string id) where T : IEntity {
			return (T)New(typeof(T), id);
		}

		public T New<T>() where T : IEntity {
			return New<T>(Guid.NewGuid().ToString());
		}

		public IEntity New(Type type, string id) {
			// The instance is made before the lock is taken, so its constructor runs without
			// holding it.
			var entity = _map.Create(type, id, this);
			lock (_entities) {
				IEntity old;
				// Replacing an ID drops the old entity from the order and puts the new one at the
				// end: New "a", New "b", New "a" gives the order b, a.
				if (_entities.TryGetValue(id, out old))
					_order.Remove(old);
				_entities[id] = entity;
				_order.Add(entity);
			}
			// Announced only after the lock is released.
			AnnounceChanged();
			return entity;
		}

		public void Delete(string id) {
			lock (_entities) {
				IEntity entity;
				if (!_entities.TryGetValue(id, out entity))
					return;
				_entities.Remove(id);
				_order.Remove(entity);
			}
			AnnounceChanged();
		}

		public void Clear() {
			lock (_entities) {
				// An empty space returns early, so Clear on it neither increments the revision nor
				// raises HasChanged.
				if (_order.Count == 0)
					return;
				_entities.Clear();
				_order.Clear();
			}
			AnnounceChanged();
		}

		public IEnumerator<IEntity> GetEnumerator() {
			lock (_entities)
				return _order.ToList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		void IEntityRepository.AnnounceChanged() {
			AnnounceChanged();
		}

		private void AnnounceChanged() {
			// Interlocked because announcements also come from entity setters, outside the lock;
			// the handler is copied to a local so an unsubscribe between the check and the call
			// cannot leave it null.
			System.Threading.Interlocked.Increment(ref _revision);
			var handler = HasChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
