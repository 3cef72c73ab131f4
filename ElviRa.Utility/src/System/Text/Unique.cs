using System.Threading;

namespace System.Text {
    /// <summary>
    /// Hands out distinct strings: a prefix followed by a counter written in the digits lo..hi
    /// (default '0'..'9'). With 'a'..'z' the sequence runs a, b, ..., z, ba, bb, ...
    /// Safe to share between threads.
    /// </summary>
    public class Unique {
        readonly string _prefix;
        readonly char _lo;
        readonly char _hi;
        long _next;

        public Unique(string prefix) : this(prefix, 0, '0', '9') { }

        public Unique(long seed) : this(string.Empty, seed, '0', '9') { }

        public Unique(string prefix, char lo, char hi) : this(prefix, 0, lo, hi) { }

        public Unique(string prefix, long seed, char lo, char hi) {
            _prefix = prefix ?? string.Empty;
            _next = seed;
            _lo = lo;
            _hi = hi;
        }

        public string Next() {
            long n = Interlocked.Increment(ref _next) - 1;
            int radix = _hi - _lo + 1;
            var digits = new StringBuilder();
            do {
                digits.Insert(0, (char)(_lo + (int)(n % radix)));
                n /= radix;
            } while (n > 0);
            return _prefix + digits;
        }

        /// <summary>
        /// The value after the given one in the same digits: null or empty gives lo, "az" gives
        /// "ba", "z" gives "ba" (a is the zero digit).
        /// </summary>
        public static string Increment(string value, char lo, char hi) {
            if (string.IsNullOrEmpty(value)) return lo.ToString();
            char[] chars = value.ToCharArray();
            for (int i = chars.Length - 1; i >= 0; i--) {
                if (chars[i] < hi) {
                    chars[i]++;
                    return new string(chars);
                }
                chars[i] = lo;
            }
            return (char)(lo + 1) + new string(chars);
        }
    }
}
