/*
 * Adds one config entry per tag with a null value, so a tag Core gets the key _Schema_Core.
 */
using ElviRa.Utility;

namespace ElviRa.Setup.Install
{
	public class SaveSchemaTags : SetSystemConfigTableValues
	{
		public SaveSchemaTags(string database, object cn, System.Collections.ICollection tags) : base("Schema Tags")
		{
			foreach (string tag in tags)
			{
				AddConfigEntry(database, cn, "_Schema_" + tag, null);
			}
		}

	}
}
