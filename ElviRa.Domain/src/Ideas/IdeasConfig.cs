/*
 * Holds the Ideas settings (enabled flag, URL and activation code) and copies them from a config
 * reader or to a config writer. ReadFrom decrypts the code with the crypto type stored beside it,
 * and WriteTo stores all three values together with that crypto type.
 */
namespace ElviRa.Domain.Ideas
{
    using ElviRa.SystemConfig;

    public class IdeasConfig
    {
        public static readonly string INNOVATIONS_URL_KEY = "Innovations.Url";
        public static readonly string INNOVATIONS_ACTIVATION_CODE_KEY = "Innovations.Secret";
        public static readonly string INNOVATIONS_ACTIVATION_CODE_CRYPTO_KEY = "Innovations.Secret.CryptoType";

        public bool IsEnabled;
        public string Url;
        public string Secret;

        public IdeasConfig ReadFrom(IConfigReader reader)
        {
            // The current field values serve as defaults, so a missing key leaves its field
            // unchanged.
            IsEnabled = reader.GetBool("Innovations.Enabled", IsEnabled);
            Url = reader.GetString(INNOVATIONS_URL_KEY, Url);
            // The crypto type is read first because decrypting the code needs it; an absent key
            // gives the enum's zero value.
            var cryptoType = (CryptoType)reader.GetInt(INNOVATIONS_ACTIVATION_CODE_CRYPTO_KEY, 0);
            Secret = reader.GetEncryptedString(INNOVATIONS_ACTIVATION_CODE_KEY, Secret, cryptoType);
            return this;
        }

        public IdeasConfig WriteTo(IConfigWriter writer)
        {
            writer.SetBool("Innovations.Enabled", IsEnabled);
            writer.SetString(INNOVATIONS_URL_KEY, Url);
            writer.SetEncryptedString(INNOVATIONS_ACTIVATION_CODE_KEY, Secret);
            // Always writes AES as the crypto type, so the next read decrypts the code that
            // way.
            writer.SetInt(INNOVATIONS_ACTIVATION_CODE_CRYPTO_KEY, (int) CryptoType.AES);
            return this;
        }
    }
}
