/*
 * Visibility service for one type. A null objective counts as visible. Otherwise the objective is
 * endowed with its Visibility adapter, and the answer is memoized by the adapter's cache key and
 * the ambit. Entries are never evicted, so a cached answer outlives later setting changes.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Visibility {
	public class Visibility<T> : IVisibility<T> {
		private readonly IDictionary<Pair<object, Ambit>, bool> _cache = new Dictionary<Pair<object, Ambit>, bool>();

		public bool IsVisible(T objective, Ambit ambit) {
			if(objective == null) {
				return true;
			}
			var visibility = ServiceLocator.Endowment.EndowWith<Visibility>(objective);
			// The adapter's key, not the objective, identifies the entry, so objectives with equal
			// keys share one answer per ambit.
			var key = new Pair<object, Ambit>(visibility.CacheKey, ambit);
			bool result;
			if(!_cache.TryGetValue(key, out result)) {
				result = visibility.IsVisible(ambit);
				_cache[key] = result;
			}
			return result;
		}
	}
}
