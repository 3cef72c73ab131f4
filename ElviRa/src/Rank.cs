/*
 * Stores a position as an integer plus an offset that puts it just before or just after that
 * integer. Ranks print as 5, 5- or 5+ and compare by number first, then by offset, giving 5- < 5 <
 * 5+ < 6-.
 */
using System;
using System.Globalization;
using ElviRa.Utility.Extensions;

namespace ElviRa
{
    // NOTES:
    // - This implementation uses an integer-based ranking system
    // - This implementation also allows ranks to be relative to each other (+/-)

    public sealed class Rank : IComparable
    {
        private readonly int _ranknumber;
        private readonly int _offset; // -1=before, 0=absolute, +1=after

        private Rank(int ranknumber, int offset)
        {
            _ranknumber = ranknumber;
            _offset = offset;
        }

        public Rank(int ranknumber) : this(ranknumber, 0)
        {
        }

        /// <summary>
        /// Accepts another Rank, which is copied, or DB.Null, which becomes int.MaxValue. Also
        /// accepts a string with an optional trailing + or -, or any IConvertible. Other objects
        /// give absolute rank 0.
        /// </summary>
        public Rank(object o)
        {
            if (o is Rank)
            {
                Rank r = (Rank) o;
                _ranknumber = r._ranknumber;
                _offset = r._offset;
            }
            else if (o == DB.Null)
            {
                _ranknumber = int.MaxValue;
            }
            else if (o is string)
            {
                string s = (string) o;
                // TrimEnd strips every trailing sign, so "5++" parses as 5 after. A leading minus
                // stays part of the number, so "-3-" is -3 before.
                if (s.EndsWithOrdinal("+"))
                {
                    _ranknumber = int.Parse(s.TrimEnd('+'), CultureInfo.InvariantCulture);
                    _offset = +1;
                }
                else if (s.EndsWithOrdinal("-"))
                {
                    _ranknumber = int.Parse(s.TrimEnd('-'), CultureInfo.InvariantCulture);
                    _offset = -1;
                }
                else
                {
                    _ranknumber = int.Parse(s, CultureInfo.InvariantCulture);
                }
            }
            else if (o is IConvertible)
            {
                _ranknumber = Convert.ToInt32(o);
            }
        }

        /// <summary>
        /// Moves one step toward before: 5+ becomes 5, while 5 and 5- both become 5-. After mirrors
        /// this.
        /// </summary>
        public Rank Before
        {
            get { return new Rank(_ranknumber, IsAfter ? 0 : -1); }
        }

        public Rank After
        {
            get { return new Rank(_ranknumber, IsBefore ? 0 : +1); }
        }

        public bool IsBefore
        {
            get { return _offset < 0; }
        }

        public bool IsAfter
        {
            get { return _offset > 0; }
        }

        /// <summary>
        /// Inverse of the string constructor: ranks 5, 5+ and 5- print as "5", "5+" and "5-".
        /// </summary>
        public override string ToString()
        {
            return _ranknumber.ToString(CultureInfo.InvariantCulture) + (IsAfter ? "+" : (IsBefore ? "-" : null));
        }

        /// <summary>
        /// Drops the offset, so 5+ and 5- both convert to 5.
        /// </summary>
        public static explicit operator Int32(Rank r)
        {
            return r._ranknumber;
        }

        #region Equality/Comparability

        public bool Equals(Rank other)
        {
            return ((object) other != null) && (_ranknumber == other._ranknumber) && (_offset == other._offset);
        }

        public override bool Equals(object other)
        {
            return Equals(other as Rank);
        }

        /// <summary>
        /// Example: 5 hashes to 10, 5+ to 11 and 5- to 9. 4+ also hashes to 9, and Equals tells it
        /// apart from 5-.
        /// </summary>
        public override int GetHashCode()
        {
            // Bit-Encode Absolute Rank #
            return (_ranknumber << 1) + _offset;
        }

        /// <summary>
        /// A null argument counts as smaller than this rank. A non-Rank argument throws
        /// ArgumentException.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            try
            {
                Rank r = (Rank) obj;
                return (((object) r != null)
                            ? ((_ranknumber == r._ranknumber) ? _offset.CompareTo(r._offset) : _ranknumber.CompareTo(r._ranknumber))
                            : 1);
            }
            catch (InvalidCastException ex)
            {
                throw new ArgumentException("Rank can only compare to another Rank", ex);
            }
        }

        /// <summary>
        /// object.Equals handles null operands, so two null ranks are equal.
        /// </summary>
        public static bool operator ==(Rank a, Rank b)
        {
            return object.Equals(a, b);
        }

        public static bool operator !=(Rank a, Rank b)
        {
            return !(a == b);
        }

        public static bool operator <(Rank a, Rank b)
        {
            return ((IComparable) a).CompareTo(b) < 0;
        }

        public static bool operator <=(Rank a, Rank b)
        {
            return ((IComparable) a).CompareTo(b) <= 0;
        }

        public static bool operator >(Rank a, Rank b)
        {
            return ((IComparable) a).CompareTo(b) > 0;
        }

        public static bool operator >=(Rank a, Rank b)
        {
            return ((IComparable) a).CompareTo(b) >= 0;
        }

        #endregion
    }
}
