/*
 * Queues config writes for the analytics link and its signing key.
 */
namespace ElviRa.Setup.Install
{
	public class SaveAnalyticsIntegrationInfo : SetSystemConfigTableValues
	{
		public SaveAnalyticsIntegrationInfo(string database, object cn, string url, string signingKey)
			: base("Analytics Integration")
		{
			// An empty url writes Enabled=false only. A null url leaves all analytics entries as
			// they are. An empty signingKey is stored as SQL null.
			if (url == string.Empty)
			{
				AddConfigEntry(database, cn, "Analytics.Enabled", false);
			}
			else if (url != null)
			{
				AddConfigEntry(database, cn, "Analytics.Enabled", true);
				AddConfigEntry(database, cn, "Analytics.Url", url);
			}
			if (signingKey != null)
			{
				AddConfigEntry(database, cn, "Analytics.SigningKey", signingKey);
			}
		}
	}
}
