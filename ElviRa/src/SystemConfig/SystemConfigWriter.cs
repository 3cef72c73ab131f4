/*
 * Writes typed settings as text through IModifySystemConfig, in forms SystemConfigReader parses
 * back: bool as True or False, int in the invariant culture, and encrypted strings as base64 of
 * the UTF-8 bytes run through the builder's encryptor.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using ElviRa.Shared;

namespace ElviRa.SystemConfig
{
	public class SystemConfigWriter : IConfigWriter
	{
		private readonly IModifySystemConfig _modifier;
		readonly ICryptoTransformBuilder _cryptoBuilder;

		public SystemConfigWriter(IModifySystemConfig modifier, ICryptoTransformBuilder cryptoBuilder)
		{
			_modifier = modifier;
			_cryptoBuilder = cryptoBuilder;
		}

		public void SetBool(string key, bool value)
		{
			_modifier.SetSystemConfigValue(key, value ? bool.TrueString : bool.FalseString);
		}

		public void SetString(string key, string value)
		{
			_modifier.SetSystemConfigValue(key, value);
		}

		public void SetInt(string key, int value)
		{
			_modifier.SetSystemConfigValue(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public void SetEncryptedString(string key, string value)
		{
			// Null is passed on as it is, without encryption.
			if (value != null)
			{
				value = Encrypt(value);
			}
			_modifier.SetSystemConfigValue(key, value);
		}

		private string Encrypt(string value)
		{
			ICryptoTransform encryptor = _cryptoBuilder.GetEncryptor();
			// With no encryptor, the value is stored as plain text; the reader likewise returns
			// the text unchanged when it has no decryptor.
			if (encryptor == null)
			{
				return value;
			}
			byte[] clear = Encoding.UTF8.GetBytes(value);
			byte[] encrypted = encryptor.TransformFinalBlock(clear, 0, clear.Length);
			return Convert.ToBase64String(encrypted);
		}
	}
}
