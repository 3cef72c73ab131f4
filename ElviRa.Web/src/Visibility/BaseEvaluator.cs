/*
 * Base for evaluators that cache one boolean per key in a map handed in by Initialize, which must
 * run before Evaluate or Cache. Subclasses choose the key, the objects they accept and how a
 * missing entry is computed. Show and Hide throw unless overridden.
 */
using System;
using System.Collections;
using ElviRa.Meta;
using ElviRa.Profile;

namespace ElviRa.Web.Visibility {
	internal abstract class BaseEvaluator : IVisibilityEvaluator {
		protected IVisibilityManager _manager;
		protected IMetaModel _meta;
		protected IProfile _config;
		private IDictionary _map;

		protected abstract object CacheKey(object obj);
		public abstract bool CanEvaluate(object obj);
		protected abstract bool InternalEvaluate(object obj);

		public virtual void Initialize(IVisibilityManager manager, IMetaModel meta, IProfile config, IDictionary map) {
			_manager = manager;
			_meta = meta;
			_config = config;
			_map = map;
		}

		public bool Evaluate(object obj) {
			var key = CacheKey(obj);
			var cached = _map[key];
			if(cached == null) {
				// The read outside the lock skips locking on hits. The second read inside the lock
				// keeps two threads from both computing and storing the same key.
				lock(_map.SyncRoot) {
					cached = _map[key] ??
					(_map[key] = InternalEvaluate(obj));
				}
			}
			return (bool)cached;
		}

		protected void Cache(object obj, bool value) {
			lock(_map.SyncRoot) {
				// Overwrites any cached or computed value, so later Evaluate calls return this
				// one.
				_map[CacheKey(obj)] = value;
			}
		}

		public virtual void Show(object obj) {
			throw new NotSupportedException();
		}

		public virtual void Hide(object obj) {
			throw new NotSupportedException();
		}
	}
}
