/*
 * Records the database version, stored through ToString (for example "2.5.1"), and the product
 * name as config entries.
 */
using System;

namespace ElviRa.Setup.Install
{
	public class SaveDatabaseVersionInfo : SetSystemConfigTableValues
	{
		public SaveDatabaseVersionInfo(string database, object cn, Version version, string product)
			: base("Database Version Info")
		{
			AddConfigEntry(database, cn, "Version", version);
			AddConfigEntry(database, cn, "Product", product);
		}
	}
}
