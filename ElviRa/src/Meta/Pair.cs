/*
 * A pair of objects compared by value, so it can serve as a hash key. A shared sentinel replaces
 * null in either slot, so hashing and Equals never call members on null, and two pairs with null
 * in the same slot are equal.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ElviRa.Meta {
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public sealed class Pair : IEquatable<Pair> {
		static readonly object Null = new object();
		readonly object _first;
		readonly object _second;
		public Pair(object first, object second) {
			_first = first ?? Null;
			_second = second ?? Null;
		}

		public override int GetHashCode() {
			return HashCode.Hash(_first.GetHashCode(), _second.GetHashCode());
		}

		public override bool Equals(object obj) {
			return Equals(obj as Pair);
		}

		public bool Equals(Pair other) {
			return !(other is null) && _first.Equals(other._first) && _second.Equals(other._second);
		}

		/// <summary>
		/// Two null pairs are equal. A null pair and a non-null pair are not, because Equals
		/// rejects null.
		/// </summary>
		public static bool operator ==(Pair p1, Pair p2) => (p1?.Equals(p2)) ?? p2 is null;
		public static bool operator !=(Pair p1, Pair p2) => !(p1 == p2);
	}
}
