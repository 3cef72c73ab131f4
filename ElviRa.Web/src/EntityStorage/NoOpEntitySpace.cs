using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// The space of a caller with no member: it holds nothing and keeps nothing. New hands out a
	/// fresh entity that is not kept, so settings made without a login last one use.
	/// </summary>
	public class NoOpEntitySpace : IEntitySpace, IEntityRepository {
		private static readonly Lazy<ImplementationMap> Map =
			new Lazy<ImplementationMap>(() => new ImplementationMap(typeof(NoOpEntitySpace).Assembly));

		public int Revision {
			get { return 0; }
		}

		public event EventHandler HasChanged {
			add { }
			remove { }
		}

		public bool Exists(string id) {
			return false;
		}

		public bool Exists<T>(string id) where T : IEntity {
			return false;
		}

		public bool Exists<T>() where T : IEntity {
			return false;
		}

		public T Get<T>(string id) where T : IEntity {
			throw new KeyNotFoundException("No entity " + id);
		}

		public IEnumerable<T> Get<T>() where T : IEntity {
			return Enumerable.Empty<T>();
		}

		public T New<T>(string id) where T : IEntity {
			return (T)New(typeof(T), id);
		}

		public T New<T>() where T : IEntity {
			return New<T>(Guid.NewGuid().ToString());
		}

		public IEntity New(Type type, string id) {
			return Map.Value.Create(type, id, this);
		}

		public void Delete(string id) {
		}

		public void Clear() {
		}

		public IEnumerator<IEntity> GetEnumerator() {
			return Enumerable.Empty<IEntity>().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		void IEntityRepository.AnnounceChanged() {
		}
	}
}
