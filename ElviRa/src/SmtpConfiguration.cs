/*
 * Holds SMTP settings and moves them to and from a configuration store. ReadFrom loads each
 * setting under a fixed key, using the current property value as the fallback, decrypts the
 * password with the stored crypto type, and turns empty strings into null. WriteTo writes the same
 * keys back and always records AES as the crypto type.
 */
using ElviRa.SystemConfig;

namespace ElviRa
{
	public class SmtpConfiguration
	{
		/// <summary>
		/// Public so other code can refer to the password and crypto keys by these names.
		/// </summary>
		public const string SMTP_USER_PASSWORD = "SmtpUserPassword";
		public const string CRYPTO_TYPE = "SmtpCryptoType";

		/// <summary>
		/// Port 25 is used unless a later set or ReadFrom finds a stored SmtpHostPort value.
		/// </summary>
		private int _serverPort = 25;

		public bool IsEmailEnabled { get; set; }
		public string ServerHostName { get; set; }
		public int ServerPort { get { return _serverPort; } set { _serverPort = value; } }
		public string ClientUserName { get; set; }
		public string ClientPassword { get; set; }
		public bool EnableSsl { get; set; }
		public string AgentDisplayName { get; set; }
		public string AgentAddress { get; set; }
		public bool AlwaysSendFromSystem { get; set; }

		/// <summary>
		/// Built fresh from the current properties on each call; after ReadFrom either part may be
		/// null.
		/// </summary>
		public EmailAddress AgentEmail()
		{
			return new EmailAddress(AgentAddress, AgentDisplayName);
		}

		/// <summary>
		/// Every read passes the current property as its default, so a key missing from the store
		/// keeps the value already held. Returns this so the call can be chained after
		/// construction.
		/// </summary>
		public SmtpConfiguration ReadFrom(IConfigReader reader)
		{
			IsEmailEnabled = reader.GetBool("SmtpEnabled", IsEmailEnabled);
			ServerHostName = reader.GetString("SmtpHostName", ServerHostName);
			ServerPort = reader.GetInt("SmtpHostPort", ServerPort);
			ClientUserName = reader.GetString("SmtpUserName", ClientUserName);
			// The crypto type is read before the password because it selects how the password is
			// decrypted; an absent key reads as 0 (TripleDES).
			CryptoType cryptoType = (CryptoType)reader.GetInt(CRYPTO_TYPE, (int)CryptoType.TripleDES);
			ClientPassword = reader.GetEncryptedString(SMTP_USER_PASSWORD, ClientPassword, cryptoType);
			EnableSsl = reader.GetBool("SmtpSecure", EnableSsl);
			AgentDisplayName = reader.GetString("SmtpFromName", AgentDisplayName);
			AgentAddress = reader.GetString("SmtpFromAddress", AgentAddress);
			AlwaysSendFromSystem = reader.GetBool("AlwaysSendFromSystem", AlwaysSendFromSystem);

			// Empty strings become null, so callers test only for null; for example, a stored
			// empty SmtpHostName leaves ServerHostName null. Bool and int settings are not
			// affected.
			if (ServerHostName == string.Empty) ServerHostName = null;
			if (ClientUserName == string.Empty) ClientUserName = null;
			if (ClientPassword == string.Empty) ClientPassword = null;
			if (AgentDisplayName == string.Empty) AgentDisplayName = null;
			if (AgentAddress == string.Empty) AgentAddress = null;

			return this;
		}

		/// <summary>
		/// Writes the same keys ReadFrom reads, passing null strings through to the writer as they
		/// are.
		/// </summary>
		public void WriteTo(IConfigWriter writer)
		{
			writer.SetBool("SmtpEnabled", IsEmailEnabled);
			writer.SetString("SmtpHostName", ServerHostName);
			writer.SetInt("SmtpHostPort", ServerPort);
			writer.SetString("SmtpUserName", ClientUserName);
			writer.SetEncryptedString(SMTP_USER_PASSWORD, ClientPassword);
			// The writer encrypts with AES, whatever type the password was read with, so AES is
			// recorded; the next ReadFrom decrypts it with that type.
			writer.SetInt(CRYPTO_TYPE, (int)CryptoType.AES);
			writer.SetBool("SmtpSecure", EnableSsl);
			writer.SetString("SmtpFromName", AgentDisplayName);
			writer.SetString("SmtpFromAddress", AgentAddress);
			writer.SetBool("AlwaysSendFromSystem", AlwaysSendFromSystem);
		}
	}
}
