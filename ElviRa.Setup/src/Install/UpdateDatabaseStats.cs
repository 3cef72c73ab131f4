/*
 * Queues two statistics steps, both of which run only at commit.
 */
namespace ElviRa.Setup.Install
{
	public class UpdateDatabaseStats : InstallSequence
	{
		public UpdateDatabaseStats(string database, object cn)
		{
			// Errors from sp_createstats are reported and ignored, while sp_updatestats runs only
			// when the login is a sysadmin.
			Add(new DestructiveSqlSilentError("exec sp_createstats @fullscan='fullscan'", cn, database));
			Add(new DestructiveSql("if IS_SRVROLEMEMBER('sysadmin')=1 exec sp_updatestats", cn, database));
		}

		#region InstallStep Members

		public override string Description
		{
			get { return "Update Statistics"; }
		}
		#endregion

	}
}
