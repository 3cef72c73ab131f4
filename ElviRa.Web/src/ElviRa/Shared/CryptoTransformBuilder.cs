/*
 * Builds AES encryptors, and AES or Triple DES decryptors, from one key and IV. The static
 * constructor reads both once from a configured hex string, each from a different offset.
 * NullCryptoTransfomBuilder implements the same interface and returns null from both methods.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using ElviRa.Utility;
using ElviRa.SystemConfig;

namespace ElviRa.Shared
{
    public class CryptoTransformBuilder : ICryptoTransformBuilder
    {
        private static readonly byte[] Key;
        private static readonly byte[] IV;

        static CryptoTransformBuilder()
        {
            var hex = Configuration.GetString("ElviRa.Web.Authenticator.SigningKey", "0000000000000000000000000000000000000000000000000000000000000000");

            Key = Hex.Decode(hex, 0, 32);
            IV = Hex.Decode(hex, 32, 32);
        }
        public ICryptoTransform GetEncryptor()
        {
            var encryptor = new AesCryptoServiceProvider();
            return encryptor.CreateEncryptor(Key, IV);
        }

        /// <summary>
        /// Chooses the algorithm from cryptoType and uses the same shared Key and IV for both; any
        /// value other than Des or Aes throws ArgumentOutOfRangeException.
        /// </summary>
        public ICryptoTransform GetDecryptor(CryptoType cryptoType)
        {
            switch (cryptoType)
            {
                case CryptoType.Des:
                    var desProvider = new TripleDESCryptoServiceProvider();
                    return desProvider.CreateDecryptor(Key, IV);
                case CryptoType.Aes:
                    var aesProvider = new AesCryptoServiceProvider();
                    return aesProvider.CreateDecryptor(Key, IV);
                default:
                    throw new ArgumentOutOfRangeException("Decryptor not implemented");
            }
        }
    }
    public class NullCryptoTransfomBuilder : ICryptoTransformBuilder
    {
        public ICryptoTransform GetEncryptor()
        {
            return null;
        }

        public ICryptoTransform GetDecryptor(CryptoType cryptoType)
        {
            return null;
        }
    }
}
