/*
 * Exposes one process-wide MD5, SHA1 and SHA256 hasher, each wrapped in a Shared<HashAlgorithm>
 * built from the algorithm's Create factory. Callers compute hashes or read the hash size through
 * the wrapper's Using_SkipReset method instead of holding a HashAlgorithm themselves.
 */
using System;
using System.Security.Cryptography;

using ElviRa.Threadsafe;

namespace ElviRa.Utility
{
    public static class CryptoHash
    {
        public class SharedHashAlgorithm : Shared<HashAlgorithm>
        {
            public SharedHashAlgorithm(Func<HashAlgorithm> create)
                : base(create, hasher => hasher.Initialize())
            {
            }

            public Int32 HashSize
            {
                get { return Using_SkipReset(hasher => hasher.HashSize); }
            }

            public Byte[] ComputeHash(Byte[] data)
            {
                return Using_SkipReset(hasher => hasher.ComputeHash(data));
            }
        }

        public static readonly SharedHashAlgorithm MD5 = new SharedHashAlgorithm(System.Security.Cryptography.MD5.Create);
        public static readonly SharedHashAlgorithm SHA1 = new SharedHashAlgorithm(System.Security.Cryptography.SHA1.Create);
        public static readonly SharedHashAlgorithm SHA256 = new SharedHashAlgorithm(System.Security.Cryptography.SHA256.Create);
    }
}
