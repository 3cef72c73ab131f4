/*
 * Adds sequence and collection helpers on top of LINQ, covering emptiness tests, side-effecting
 * passes, index search, key-based set operations, padding, chunking, reordering and fallbacks.
 * Several methods are iterators, so their work, including the actions given to Do, runs only when
 * the result is enumerated. The key-based Distinct, Union and Except overloads share KeyComparer,
 * which treats two items as equal when their selected keys are equal under the key type's default
 * comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Utility.Extensions {
	public static class IEnumerableExtensions {

		public static bool IsEmpty<T>(this ICollection<T> list) {
			return list.Count == 0;
		}

		public static bool IsEmpty(this IEnumerable list) {
			// At most one element is read, and the enumerator is disposed if it supports that.
			IEnumerator enumerator = list.GetEnumerator();
			try {
				return !enumerator.MoveNext();
			} finally {
				var disposable = enumerator as IDisposable;
				if(disposable != null) {
					disposable.Dispose();
				}
			}
		}

		/// <summary>
		/// The action runs just before each element is yielded, so it runs once per enumeration of
		/// the result and not at all if the result is never enumerated.
		/// </summary>
		public static IEnumerable<T> Do<T>(this IEnumerable<T> list, Action<T> action) {
			foreach(T value in list) {
				action(value);
				yield return value;
			}
		}

		public static IEnumerable<T> Do<T>(this IEnumerable<T> list, Action<T, int> action) {
			int index = 0;
			foreach(T value in list) {
				action(value, index++);
				yield return value;
			}
		}

		/// <summary>
		/// Unlike Do, this enumerates immediately.
		/// </summary>
		public static void ForEach<T>(this IEnumerable<T> list, Action<T> action) {
			foreach(T value in list) {
				action(value);
			}
		}

		public static void ForEach<T>(this IEnumerable<T> list, Action<T, int> action) {
			int index = 0;
			foreach(T value in list) {
				action(value, index++);
			}
		}
		public static int IndexOf<T>(this IEnumerable<T> list, T target) {
			// object.Equals is used, so a null target matches the first null element; a miss
			// returns -1.
			return list.IndexOf(value => Equals(target, value));
		}

		public static int IndexOf<T>(this IEnumerable<T> list, Predicate<T> condition) {
			int index = 0;
			foreach(T value in list) {
				if(condition(value)) {
					return index;
				}
				index++;
			}
			return -1;
		}

		/// <summary>
		/// 1.Concat(new[]{2,3}) yields 1, 2, 3.
		/// </summary>
		public static IEnumerable<T> Concat<T>(this T firstItem, IEnumerable<T> remainingItems) {
			yield return firstItem;
			foreach(T item in remainingItems) {
				yield return item;
			}
		}

		/// <summary>
		/// Removes every occurrence of t but keeps duplicates of other elements, while LINQ's
		/// Except with a sequence returns distinct elements.
		/// </summary>
		public static IEnumerable<T> Except<T>(this IEnumerable<T> source, T t) {
			var comparer = EqualityComparer<T>.Default;
			return source.Where(element => !comparer.Equals(element, t));
		}

		public static bool HasItems<T>(this IEnumerable<T> list) {
			// A null sequence counts as having no items.
			return list != null && list.Any();
		}
		public static IEnumerable<T> DistinctOn<T, K>(this IEnumerable<T> list, Func<T, K> getKey) {
			return list.Distinct(new KeyComparer<T, K>(getKey));
		}
		#region Comparer<T> KeyComparer

		private class KeyComparer<T, K> : IEqualityComparer<T> {

			private readonly Func<T, K> _getKey;

			private readonly static IEqualityComparer<K> _comparer = EqualityComparer<K>.Default;

			public KeyComparer(Func<T, K> getKey) {
				this._getKey = getKey;
			}

			public bool Equals(T x, T y) {
				return _comparer.Equals(this._getKey(x), this._getKey(y));
			}

			public int GetHashCode(T obj) {
				return _comparer.GetHashCode(this._getKey(obj));
			}
		}
		#endregion
		public static void AddRange<T>(this ICollection<T> list, IEnumerable<T> range) {
			foreach(var item in range) {
				list.Add(item);
			}
		}
		public static void AddRangeUniquely<T>(this ICollection<T> list, IEnumerable<T> range) {
			foreach(var item in range) {
				// Contains is checked before each Add, so repeats inside range are also skipped
				// after the first one.
				if(!list.Contains(item)) {
					list.Add(item);
				}
			}
		}

		public static void Augment<T1, T2>(this IEnumerable<T1> left, IEnumerable<T2> right, Action<T1, T2> action) {
			var leftEnum = left.GetEnumerator();
			var rightEnum = right.GetEnumerator();
			// Pairs elements by position and stops at the shorter sequence; for [a,b,c] and [1,2]
			// the action receives (a,1) and (b,2).
			while(leftEnum.MoveNext() && rightEnum.MoveNext()) {
				action(leftEnum.Current, rightEnum.Current);
			}
		}

		public static bool IsSubsetOf<T>(this IEnumerable<T> set1, IEnumerable<T> set2) {
			// Is true when every element of set1 appears in set2, and also when set1 is empty.
			return !set1.Except(set2).Any();
		}

		public static IEnumerable<T> Union<T, K>(this IEnumerable<T> list, IEnumerable<T> list2, Func<T, K> getKey) {
			return list.Union(list2, new KeyComparer<T, K>(getKey));
		}

		public static IEnumerable<T> Except<T, K>(this IEnumerable<T> list, IEnumerable<T> list2, Func<T, K> getKey) {
			return list.Except(list2, new KeyComparer<T, K>(getKey));
		}

		/// <summary>
		/// A longer source is not truncated; padding [1,2] to 4 with 0 gives 1, 2, 0, 0.
		/// </summary>
		public static IEnumerable<T> Pad<T>(this IEnumerable<T> list, int padToSize, T padValue) {
			foreach(var value in list) {
				padToSize--;
				yield return value;
			}
			while(padToSize > 0) {
				padToSize--;
				yield return padValue;
			}
		}

		public static IEnumerable<T> UnionAll<T>(this IEnumerable<IEnumerable<T>> listOfLists) {
			// Eager: the result is a HashSet, so duplicates are dropped and order is not kept.
			var set = new HashSet<T>();
			foreach(var list in listOfLists) {
				set.UnionWith(list);
			}
			return set;
		}

		public static IEnumerable<T> IntersectAll<T>(this IEnumerable<IEnumerable<T>> listOfLists) {
			// Aggregate throws on an empty outer sequence, and it returns a single inner list
			// unchanged, duplicates included.
			return listOfLists.Aggregate((set, list) => set.Intersect(list));
		}

		/// <summary>
		/// Every chunk reads from one shared enumerator, so each chunk must be read to its end
		/// before the next one; [1..5] in chunks of 2 gives [1,2], [3,4], [5].
		/// </summary>
		public static IEnumerable<IEnumerable<T>> ChunksOf<T>(this IEnumerable<T> list, int size) {
			var enumerator = list.GetEnumerator();
			while(enumerator.MoveNext()) {
				yield return Chunk(enumerator, size);
			}
		}

		private static IEnumerable<T> Chunk<T>(IEnumerator<T> enumerator, int size) {
			// The outer MoveNext has already positioned the first element, so a size of zero or
			// less still yields one element per chunk.
			do {
				yield return enumerator.Current;
			} while(--size > 0 && enumerator.MoveNext());
		}

		public static T Last<T>(this IList<T> list) {
			return list[list.Count - 1];
		}

		/// <summary>
		/// A stable partition that buffers the non-matching elements until the source ends;
		/// [1,2,3,4] with an even-number test gives 2, 4, 1, 3.
		/// </summary>
		public static IEnumerable<T> TakingFirst<T>(this IEnumerable<T> values, Func<T, bool> condition) {
			var after = new List<T>();
			foreach(var value in values) {
				if(condition(value)) {
					yield return value;
				} else {
					after.Add(value);
				}
			}
			foreach(var value in after) {
				yield return value;
			}
		}

		public static IDictionary<K, V> ToDictionary<K, V>(this IEnumerable<KeyValuePair<K, V>> pairs) {
			// LINQ's ToDictionary throws ArgumentException on a duplicate key.
			return pairs.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
		}

		public static IOrderedEnumerable<T> OrderAlphabeticallyBy<T>(this IEnumerable<T> values, Func<T, string> keySelector) {
			// The order depends on the current thread's culture.
			return values.OrderBy(keySelector, StringComparer.CurrentCultureIgnoreCase);
		}

		public static IOrderedEnumerable<string> OrderAlphabetically(this IEnumerable<string> values) {
			return values.OrderAlphabeticallyBy(a => a);
		}

		public static IOrderedEnumerable<T> OrderOrdinallyBy<T>(this IEnumerable<T> values, Func<T, string> keySelector) {
			return values.OrderBy(keySelector, StringComparer.Ordinal);
		}

		public static IOrderedEnumerable<string> OrderOrdinally(this IEnumerable<string> values) {
			return values.OrderOrdinallyBy(a => a);
		}

		public static IEnumerable<T> WhereNot<T>(this IEnumerable<T> source, Func<T, bool> predicate) {
			return source.Where(item => !predicate(item));
		}

		public static IEnumerable<T> OrElse<T>(this IEnumerable<T> source, IEnumerable<T> alternative) {
			// Yields the source if it produces anything, otherwise the alternative; a null on
			// either side counts as empty.
			var any = false;
			if(source != null) {
				foreach(var item in source) {
					any = true;
					yield return item;
				}
			}
			if(!any && alternative != null) {
				foreach(var item in alternative) {
					yield return item;
				}
			}
		}
	}
}
