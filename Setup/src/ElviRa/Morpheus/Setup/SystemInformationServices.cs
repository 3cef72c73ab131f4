/*
 * Logger extension methods that write indented blocks describing the installed .NET frameworks,
 * the setup choices and a database connection. A cached accessor also exposes the supported .NET
 * framework range from the Setup.SupportedNetFx configuration section. Each logging method writes
 * a heading, indents, writes its lines and then outdents, so the blocks line up in the log.
 */
using System.Configuration;
using ElviRa.Morpheus.Setup.Configuration;
using ElviRa.Morpheus.Setup.Utility;
using static ElviRa.Morpheus.Setup.Utility.Database;

namespace ElviRa.Morpheus.Setup
{
	public static class SystemInformationServices
	{
	    /// <summary>
	    /// This stays null until SupportedNetFx first reads the section. If the section is missing,
	    /// GetSection gives null, nothing is cached, and every later call reads the section again.
	    /// </summary>
	    private static SupportedVersions _supportedNetFx;
	    public static void LogDotNetFrameworks(this Logger logger)
		{
			logger.WriteLine("Installed .NET Frameworks");
			logger.Indent();
			logger.WriteLine(Framework.Installed32.ToString());
			// The 64-bit line is written only when Framework reports a 64-bit framework.
			if(Framework.Has64bit)
				logger.WriteLine(Framework.Installed64.ToString());
		    logger.Outdent();
		}

        /// <summary>
        /// The section is read once and cached; concurrent first calls may each read it, with the
        /// same result.
        /// </summary>
        public static SupportedVersions SupportedNetFx { get { return _supportedNetFx ?? (_supportedNetFx = (SupportedVersions) ConfigurationManager.GetSection("Setup.SupportedNetFx")); } }

	    public static void LogInstallInfo(this Logger logger, RuntimeParameters parms)
	    {
	        logger.WriteLine("Installation Information");
	        logger.Indent();
	        logger.WriteLine("Action: " + parms.Action);
	        if (parms.ActionRequiresOldBits)
	            logger.WriteLine("Old Version: " + parms.OldAppVersion);
	        if (parms.ActionRequiresNewBits)
				logger.WriteLine("New Version: " + parms.NewAppVersion);
            // Exact equality is used here, so actions that merely include the Uninstall bit do not
            // log the delete choice.
            if (parms.Action == SetupAction.Uninstall)
				logger.WriteLine("Delete Database? " + parms.DeleteDatabase);
			// Reading UseExistingUser resolves and caches the value inside parms, so this line can
			// throw when the stored text is not a boolean.
			logger.WriteLine("UseExistingUser? " + parms.UseExistingUser);
	        logger.Outdent();
	    }

        public static void LogConnectionInfo(this Logger logger, DatabaseParameters parms, DatabaseRuntimeInfo runtimeInfo)
		{
            logger.WriteLine(parms.Type + " Db Connection Information");
			logger.Indent();
            logger.WriteLine("Server: " + parms.DbServer);
            logger.WriteLine("User: " + parms.DbUser);
            logger.WriteLine("Database: " + parms.DbName);
			logger.WriteLine("DatabaseExists? " + runtimeInfo.DatabaseExists());
			logger.LogProperties("Permissions", runtimeInfo.Permissions);
			logger.LogDictionary("SQL Server Information", runtimeInfo.ServerInfo);

			// This Outdent pairs with the Indent at the top of the method, which keeps later
			// blocks at the outer level.
			logger.Outdent();
		}
	}
}
