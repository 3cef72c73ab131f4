/*
 * Queues config writes for the innovations link and its secret.
 */
namespace ElviRa.Setup.Install
{
	public class SaveInnovationsInfo : SetSystemConfigTableValues
	{
		public SaveInnovationsInfo(string database, object cn, string url, string secret)
			: base("Innovations Info")
		{
			// An empty url disables the feature, a non-null url enables it and stores the url, and
			// a null url changes nothing. The secret is written independently of the url.
			if (url == string.Empty)
			{
				AddConfigEntry(database, cn, "Innovations.Enabled", false);
			} 
			else if (url != null)
			{
				AddConfigEntry(database, cn, "Innovations.Enabled", true);
				AddConfigEntry(database, cn, "Innovations.Url", url);
			}
			if (secret != null)
			{
				AddConfigEntry(database, cn, "Innovations.Secret", secret);
			}
		}
	}
}
