/*
 * Generates random SQL credentials from one shared cryptographic random generator. The user name
 * is the configured prefix, an underscore and Hex.Encode of 6 random bytes. The password is Base64
 * of 24 random bytes. Credentials only carries the pair, with setters private to it.
 */
using System;
using System.Security.Cryptography;
using System.Text;

using ElviRa.Morpheus.Setup.Utility;
using ElviRa.Utility;

namespace ElviRa.Morpheus.Setup.Install {
    public class Credentials {
        #region Properties

        public string UserName { get; private set; }

        public string Password { get; private set; }
        #endregion

        #region Constructors

        public Credentials(string userName, string password) {
            UserName = userName;
            Password = password;
        }
        #endregion
    }

    public class CredentialsGenerator {
        #region Instance methods
        // the public interface of this class; generates a new set of credentials
        public Credentials New() {
            string username = GenerateUsername();
            string password = GeneratePassword();
            return new Credentials(username, password);
        }
        #endregion
        #region Private Methods
        private string GenerateUsername() {
            // With prefix "app" the result is "app_" followed by the Hex.Encode text of six fresh
            // random bytes.
            return string.Format("{0}_{1}", _prefix, Hex.Encode(RandomBytes(UsernameEntropy)));
        }

        private static string GeneratePassword() {
            // 24 bytes is a multiple of 3, so the Base64 text is exactly 32 characters with no
            // padding.
            return Convert.ToBase64String(RandomBytes(PasswordEntropy));
        }

        private static byte[] RandomBytes(int entropy) {
            byte[] bytes = new byte[entropy];
            // Fills the whole array, so its length equals the requested entropy in bytes.
            _cryptProvider.GetBytes(bytes);
            return bytes;
        }
        #endregion

        #region Constants and readonly fields

        private const int UsernameEntropy = 6;
        private const int PasswordEntropy = 24;

        /// <summary>
        /// One static instance serves every CredentialsGenerator and both the user name and
        /// password.
        /// </summary>
        private static readonly RNGCryptoServiceProvider _cryptProvider = new RNGCryptoServiceProvider();
        #endregion

        #region constructor

        public CredentialsGenerator(string prefix) {
            _prefix = prefix;
        }
        private readonly string _prefix;
        #endregion
    }
}
