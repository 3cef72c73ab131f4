/*
 * Queues config writes for outgoing mail.
 */
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install
{
	public class SaveSmtpInfo : SetSystemConfigTableValues
	{
		public SaveSmtpInfo(string database, object cn, string fromAddress, string smtpHostName)
			: base("SMTP Info")
		{
			// A from-address also sets SmtpEnabled to "true". The host name is written separately
			// whenever it is non-null.
			if (fromAddress != null)
			{
				AddConfigEntry(database, cn, "SmtpFromAddress", fromAddress);
				AddConfigEntry(database, cn, "SmtpEnabled", "true");
			}
			if (smtpHostName != null) AddConfigEntry(database, cn, "SmtpHostName", smtpHostName);
		}
	}
}
