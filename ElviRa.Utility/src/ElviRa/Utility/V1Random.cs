/*
 * Shares one Random and one RNGCryptoServiceProvider across the process. The Random calls lock on
 * the Random instance because System.Random is not thread-safe, and GetCryptoBytes fills the
 * caller's whole buffer from the cryptographic generator.
 */
using System;
using System.Security.Cryptography;

namespace ElviRa.Utility {
    public static class V1Random {
        private static readonly Random _random = new Random();
        private static readonly RNGCryptoServiceProvider _crng = new RNGCryptoServiceProvider();

        public static int Next() {
            lock (_random) {
                return _random.Next();
            }
        }

        /// <summary>
        /// maxValue is exclusive, and minValue greater than maxValue throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static int Next(int minValue, int maxValue) {
            lock (_random) {
                return _random.Next(minValue, maxValue);
            }
        }

        public static void GetCryptoBytes(byte[] buffer) {
            _crng.GetBytes(buffer);
        }
    }
}
