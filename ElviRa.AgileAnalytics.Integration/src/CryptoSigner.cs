/*
 * Signs and checks documents with HMAC-SHA256, keyed by the UTF-16 bytes of the configured key
 * text, and exchanges signatures as Base64 strings.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ElviRa.AgileAnalytics.Integration {
    public class CryptoSigner : ICryptoSigner
    {
        private readonly HashAlgorithm Hasher;

        public CryptoSigner(string signingKeyText) {
            // Encoding.Unicode is UTF-16 little-endian, so both sides must encode key and document
            // the same way; a null key text throws here.
            Hasher = new HMACSHA256(Encoding.Unicode.GetBytes(signingKeyText));
        }

        public string Sign(string document) {
            byte[] bytes = Encoding.Unicode.GetBytes(document);
            return Convert.ToBase64String(ComputeHash(bytes));
        }

        private byte[] ComputeHash(byte[] bytes) {
            // One HMAC instance is shared across calls, and HashAlgorithm does not support
            // concurrent use, so hashing is serialized.
            lock(Hasher) 
                return Hasher.ComputeHash(bytes);
        }

        public bool IsValid(string document, string signature) {
            if (string.IsNullOrEmpty(signature)) {
                return false;
            }

            byte[] signatureBytes;
            try {
                signatureBytes = Convert.FromBase64String(signature);
            } catch (FormatException) {
                return false;
            }

            // HashSize is 256 bits for HMACSHA256, so only 32-byte signatures, which are 44 Base64
            // characters, pass this check.
            if(signatureBytes.Length != Hasher.HashSize/8) {
                return false;
            }

            byte[] bytes = Encoding.Unicode.GetBytes(document);
            return ComputeHash(bytes).SequenceEqual(signatureBytes);
        }
    }
}
