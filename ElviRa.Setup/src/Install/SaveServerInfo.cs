/*
 * Writes ServerBaseUrl only when a url is given. An empty string is stored as SQL null.
 */
namespace ElviRa.Setup.Install
{
	public class SaveServerInfo : SetSystemConfigTableValues
	{
		public SaveServerInfo(string database, object cn, string serverBaseUrl)
			: base("Server Info")
		{
			if (serverBaseUrl != null)
				AddConfigEntry(database, cn, "ServerBaseUrl", serverBaseUrl);
		}
	}
}
