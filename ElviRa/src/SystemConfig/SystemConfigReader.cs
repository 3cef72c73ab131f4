/*
 * Reads typed settings from a name-to-value snapshot, returning the caller's default when a name
 * is missing or its text does not parse. Encrypted strings are base64 text, decrypted with a
 * transform from the crypto builder.
 */
using System;
using System.Globalization;
using System.Text;
using System.Security.Cryptography;
using ElviRa.Shared;

namespace ElviRa.SystemConfig
{
	public class SystemConfigReader : IConfigReader
	{
		readonly ICryptoTransformBuilder _cryptoBuilder;
		private readonly ISystemConfigData _keyValues;
		public SystemConfigReader(ISystemConfigData keyValues, ICryptoTransformBuilder cryptoBuilder)
		{
			_keyValues = keyValues;
			_cryptoBuilder = cryptoBuilder;
		}

		public bool GetBool(string key, bool @default)
		{
			String value = _keyValues[key];
			bool parsed;
			// TryParse fails on null, so a missing key also yields the default; only true or
			// false, in any letter case, parse.
			if (Boolean.TryParse(value, out parsed))
			{
				return parsed;
			}
			return @default;
		}

		public string GetString(string key, string @default)
		{
			String value = _keyValues[key];
			if (value == null)
			{
				return @default;
			}
			return value;
		}

		public int GetInt(string key, int @default)
		{
			String value = _keyValues[key];
			if (value == null)
			{
				return @default;
			}

			int result;
			// NumberStyles.Any with the invariant culture accepts, for example, " 1,000 " as 1000.
			if (int.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
			{
				return result;
			}
			return @default;
		}

		public string GetEncryptedString(string key, string @default, CryptoType cryptoType)
		{
			String value = _keyValues[key];
			if (value == null)
			{
				return @default;
			}
			var decryptor = _cryptoBuilder.GetDecryptor(cryptoType);
			// With no decryptor for this crypto type, the stored text is returned unchanged.
			if (decryptor == null)
			{
				return value;
			}
			try
			{
				byte[] encrypted = Convert.FromBase64String(value);
				byte[] clear = decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length);
				return Encoding.UTF8.GetString(clear);
			}
			catch (FormatException)
			{
			}
			catch (CryptographicException)
			{
			}
			return @default;
		}
	}
}
