/*
 * Immutable value triple compared element by element with each type's default equality comparer,
 * so it can serve as a dictionary or set key.
 */
namespace System.Collections.Generic {
    public struct Triple<FirstType, SecondType, ThirdType> : IEquatable<Triple<FirstType, SecondType, ThirdType>> {
        public Triple(FirstType first, SecondType second, ThirdType third) {
            _first = first;
            _second = second;
            _third = third;
        }
        readonly FirstType _first;
        readonly SecondType _second;
        readonly ThirdType _third;
        /// <summary>
        /// Combines the three element hashes, each taken from its type's default comparer, through
        /// HashCode.Hash, so equal triples hash alike.
        /// </summary>
        public override int GetHashCode() {
            return HashCode.Hash(Comparer1.GetHashCode(_first), Comparer2.GetHashCode(_second), Comparer3.GetHashCode(_third));
        }
        public override bool Equals(object obj) {
            // A boxed triple with the same type arguments is unboxed and compared; anything else,
            // including null, is unequal.
            if (obj == null || !(obj is Triple<FirstType, SecondType, ThirdType>)) {
                return false;
            }
            return Equals((Triple<FirstType, SecondType, ThirdType>)obj);
        }
        public bool Equals(Triple<FirstType, SecondType, ThirdType> other) {
            // Stops at the first differing element, checking first, then second, then third.
            return Comparer1.Equals(_first, other._first) && Comparer2.Equals(_second, other._second) && Comparer3.Equals(_third, other._third);
        }
        public static bool operator ==(Triple<FirstType, SecondType, ThirdType> t1, Triple<FirstType, SecondType, ThirdType> t2) {
            return t1.Equals(t2);
        }
        public static bool operator !=(Triple<FirstType, SecondType, ThirdType> t1, Triple<FirstType, SecondType, ThirdType> t2) {
            return !(t1 == t2);
        }
        /// <summary>
        /// The comparers are static, so each closed generic type looks up its defaults once.
        /// </summary>
        static readonly IEqualityComparer<FirstType> Comparer1 = EqualityComparer<FirstType>.Default;
        static readonly IEqualityComparer<SecondType> Comparer2 = EqualityComparer<SecondType>.Default;
        static readonly IEqualityComparer<ThirdType> Comparer3 = EqualityComparer<ThirdType>.Default;
    }
}
