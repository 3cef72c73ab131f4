/*
 * Holds the setup options that Ookii.CommandLine fills from named arguments such as -Action,
 * -InstanceDir and the per-database server, user, password and name switches. InstanceName is the
 * exception: it is taken as an optional constructor parameter rather than through a
 * NamedCommandLineArgument attribute. The Enterprise, Datamart and Analytics properties gather
 * each database's four flat options into a DatabaseCommandLine. DatabaseParameters later reads
 * those bundles and fills in defaults for any missing values.
 */
using Ookii.CommandLine;
using System;
using System.Runtime.InteropServices;

namespace ElviRa.Morpheus.Setup
{
	public class CommandLine
	{
		/// <summary>
		/// Read-only bundle of one database's connection options. Any of the four values is null
		/// when the matching switch was not given.
		/// </summary>
		public class DatabaseCommandLine
		{
			/// <summary>
			/// The parameter order is server, user, password, name. Every caller passes the
			/// arguments by position, so swapping two of them silently mixes the values.
			/// </summary>
			public DatabaseCommandLine(String dbServer, String dbUser, String dbPassword, String dbName)
			{
				DbServer = dbServer;
				DbName = dbName;
				DbUser = dbUser;
				DbPassword = dbPassword;
			}
			public String DbServer { get; private set; }
			public String DbUser { get; private set; }
			public String DbPassword { get; private set; }
			public String DbName { get; private set; }
		}

		/// <summary>
		/// [Optional] lets the object be created without an instance name, which leaves
		/// InstanceName null. NewInstance then falls back to an automatic name.
		/// </summary>
		public CommandLine([Optional] String instanceName)
		{
			InstanceName = instanceName;
		}

		/// <summary>
		/// -InstanceName
		/// </summary>
		public String InstanceName { get; set; }

		/// <summary>
		/// -InstanceDir
		/// </summary>
		[NamedCommandLineArgument("InstanceDir")]
		public String InstanceDir { get; set; }

		/// <summary>
		/// -Action
		/// </summary>
		[NamedCommandLineArgument("Action")]
		public SetupAction Action { get; set; }

		/// <summary>
		/// -LogFile
		/// </summary>
		[NamedCommandLineArgument("LogFile", DefaultValue = "setup.log")]
		public String LogFile { get; set; }

		/// <summary>
		/// -AppSourceDir
		/// </summary>
		[NamedCommandLineArgument("AppSourceDir")]
		public String AppSourceDir { get; set; }

		/// <summary>
		/// -Quiet
		/// </summary>
		[NamedCommandLineArgument("Quiet")]
		public bool Quiet { get; set; }

		/// <summary>
		/// -VeryQuiet
		/// </summary>
		[NamedCommandLineArgument("VeryQuiet")]
		public bool VeryQuiet { get; set; }

		/// <summary>
		/// -DeleteDatabase
		/// </summary>
		[NamedCommandLineArgument("DeleteDatabase")]
		public bool DeleteDatabase { get; set; }

		#region Enterprise Database

		/// <summary>
		/// [-EnterpriseDbServer]
		/// </summary>
		[NamedCommandLineArgument("EnterpriseDbServer")]
		public String EnterpriseDbServer { get; set; }

		/// <summary>
		/// [-EnterpriseDbUser]
		/// </summary>
		[NamedCommandLineArgument("EnterpriseDbUser")]
		public String EnterpriseDbUser { get; set; }

		/// <summary>
		/// [-EnterpriseDbPassword]
		/// </summary>
		[NamedCommandLineArgument("EnterpriseDbPassword")]
		public String EnterpriseDbPassword { get; set; }

		/// <summary>
		/// [-EnterpriseDbName]
		/// </summary>
		[NamedCommandLineArgument("EnterpriseDbName")]
		public String EnterpriseDbName { get; set; }

		/// <summary>
		/// A new bundle is built on every read. A later change to an EnterpriseDb* property shows
		/// in the next read but not in bundles that were already taken.
		/// </summary>
		public CommandLine.DatabaseCommandLine Enterprise
		{
			get { return new DatabaseCommandLine(EnterpriseDbServer, EnterpriseDbUser, EnterpriseDbPassword, EnterpriseDbName); }
		}
		#endregion

        #region Web Application Database

        /// <summary>
        /// [-UseExistingUser]
        /// </summary>
        [NamedCommandLineArgument("UseExistingUser")]
        public String UseExistingUser { get; set; }
        #endregion

		#region Datamart Database

		/// <summary>
		/// [-DatamartDbServer]
		/// </summary>
		[NamedCommandLineArgument("DatamartDbServer")]
		public String DatamartDbServer { get; set; }

		/// <summary>
		/// [-DatamartDbUser]
		/// </summary>
		[NamedCommandLineArgument("DatamartDbUser")]
		public String DatamartDbUser { get; set; }

		/// <summary>
		/// [-DatamartDbPassword]
		/// </summary>
		[NamedCommandLineArgument("DatamartDbPassword")]
		public String DatamartDbPassword { get; set; }

		/// <summary>
		/// [-DatamartDbName]
		/// </summary>
		[NamedCommandLineArgument("DatamartDbName")]
		public String DatamartDbName { get; set; }

		/// <summary>
		/// Built fresh on each read from the four DatamartDb* options, in the same way as
		/// Enterprise.
		/// </summary>
		public CommandLine.DatabaseCommandLine Datamart
		{
			get { return new CommandLine.DatabaseCommandLine(DatamartDbServer, DatamartDbUser, DatamartDbPassword, DatamartDbName); }
		}
		#endregion

		#region Analytics Database

        /// <summary>
        /// [-AnalyticsDbServer]
        /// </summary>
        [NamedCommandLineArgument("AnalyticsDbServer")]
        public String AnalyticsDbServer { get; set; }

        /// <summary>
        /// [-AnalyticsDbUser]
        /// </summary>
        [NamedCommandLineArgument("AnalyticsDbUser")]
        public String AnalyticsDbUser { get; set; }

        /// <summary>
        /// [-AnalyticsDbPassword]
        /// </summary>
        [NamedCommandLineArgument("AnalyticsDbPassword")]
        public String AnalyticsDbPassword { get; set; }

        /// <summary>
        /// [-AnalyticsDbName]
        /// </summary>
        [NamedCommandLineArgument("AnalyticsDbName")]
        public String AnalyticsDbName { get; set; }

        /// <summary>
        /// [-ConnectTimeout]
        /// </summary>
        [NamedCommandLineArgument("ConnectTimeout")]
        public int? ConnectTimeout { get; set; }

		/// <summary>
		/// Built fresh on each read from the AnalyticsDb* options. ConnectTimeout is not part of
		/// this bundle.
		/// </summary>
		public CommandLine.DatabaseCommandLine Analytics
		{
			get { return new CommandLine.DatabaseCommandLine(AnalyticsDbServer, AnalyticsDbUser, AnalyticsDbPassword, AnalyticsDbName); }
		}

	    /// <summary>
	    /// True when an analytics server or an analytics database name is given. For example,
	    /// -AnalyticsDbName Stats alone yields true, while giving only the analytics user or
	    /// password yields false.
	    /// </summary>
	    public bool IntegrateAnalytics
	    {
	        get { return !string.IsNullOrEmpty(AnalyticsDbServer) || !string.IsNullOrEmpty(AnalyticsDbName); }
	    }

	    #endregion
    }
}
