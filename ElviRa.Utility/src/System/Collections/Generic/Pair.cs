/*
 * Immutable value pair compared element by element with each type's default equality comparer, so
 * it can serve as a dictionary key.
 */
namespace System.Collections.Generic {
    public struct Pair<FirstType, SecondType> : IEquatable<Pair<FirstType, SecondType>> {
        public Pair(FirstType first, SecondType second) {
            _first = first;
            _second = second;
        }
        readonly FirstType _first;
        readonly SecondType _second;
        /// <summary>
        /// Element hash codes come from the default comparers, which accept null elements, and are
        /// combined by HashCode.Hash.
        /// </summary>
        public override int GetHashCode() {
            return HashCode.Hash(Comparer1.GetHashCode(_first), Comparer2.GetHashCode(_second));
        }
        public override bool Equals(object obj) {
            // Returns false for null and for any object that is not this exact pair type,
            // including a pair with other type arguments.
            if (obj == null || !(obj is Pair<FirstType, SecondType>)) {
                return false;
            }
            return Equals((Pair<FirstType, SecondType>)obj);
        }
        public bool Equals(Pair<FirstType, SecondType> other) {
            return Comparer1.Equals(_first, other._first) && Comparer2.Equals(_second, other._second);
        }
        public static bool operator ==(Pair<FirstType, SecondType> p1, Pair<FirstType, SecondType> p2) {
            return p1.Equals(p2);
        }
        public static bool operator !=(Pair<FirstType, SecondType> p1, Pair<FirstType, SecondType> p2) {
            return !(p1 == p2);
        }
        static readonly IEqualityComparer<FirstType> Comparer1 = EqualityComparer<FirstType>.Default;
        static readonly IEqualityComparer<SecondType> Comparer2 = EqualityComparer<SecondType>.Default;
    }
}
