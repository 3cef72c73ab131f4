/*
 * Models one installation of the application: either a NewInstance being set up or an
 * ExistingInstance recorded under the uninstall registry key. The base class creates each of the
 * three DatabaseParameters once through the abstract factory methods and caches it. It reads the
 * version, directory and analytics flag from the registry key returned by Key. For a new instance,
 * the datamart and analytics parameters hold the enterprise parameters, and the instance name (and
 * therefore Key) can depend on their database names. Reading Name or Key can therefore trigger
 * creation of the parameters.
 */
using System;
using System.IO;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup
{
	public abstract class Instance
	{
		protected readonly CommandLine _commandLine;
		private DatabaseParameters _enterprise;
		private DatabaseParameters _datamart;
		private DatabaseParameters _analytics;
		private string _instanceDir;
		private bool _instanceDirUserDefined;
        

		public abstract String Key { get; }
		public abstract bool IsInstalled { get; }
		public abstract string Name { get; }

		protected abstract DatabaseParameters CreateEnterpriseParameters();
		protected abstract DatabaseParameters CreateDatamartParameters();
	    protected abstract DatabaseParameters CreateAnalyticsParameters();

		protected Instance(CommandLine commandLine)
		{
			_commandLine = commandLine;
		}

		/// <summary>
		/// Reading this creates the Enterprise and Datamart parameters if they do not exist yet.
		/// For an existing instance, it also reads the registry.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} ({1}) : {2}.{3} ==> {4}.{5}",
				Name, Version, Enterprise.DbServer, Enterprise.DbName, Datamart.DbServer, Datamart.DbName);
		}

		public DatabaseParameters Enterprise
		{
			get { return _enterprise ?? (_enterprise = CreateEnterpriseParameters()); }
		}

		public DatabaseParameters Datamart
		{
			get { return _datamart ?? (_datamart = CreateDatamartParameters()); }
		}

        public DatabaseParameters Analytics
        {
            get { return _analytics ?? (_analytics = CreateAnalyticsParameters()); }
        }

		public Version Version
		{
			get
			{
				var version = (string)Reg.Default.GetValue(Key, "Version");
				// A missing or empty value gives Version 0.0. A malformed string makes the Version
				// constructor throw.
				return string.IsNullOrEmpty(version) ? new Version() : new Version(version);
			}
		}

		public string Dir
		{
			get
			{
				// The lookup order is the registry value, then -InstanceDir, then
				// ProgramFiles\ElviRa\<Name>. The result is cached once non-empty; setting Dir to
				// null or empty makes the next read resolve it again.
				if (string.IsNullOrEmpty(_instanceDir))
					_instanceDir = (string)Reg.Default.GetValue(Key, "InstanceDir").OrElse(_commandLine.InstanceDir).OrElse(Path.Combine(AppRootDir, Name));
				return _instanceDir;
            }
			set { _instanceDir = value; }
		}

		/// <summary>
		/// A plain stored flag; Dir does not consult it.
		/// </summary>
		public bool DirUserDefined
		{
			get { return _instanceDirUserDefined; }
			set { _instanceDirUserDefined = value; }
		}

		private string AppRootDir
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), Constants.CompanyName); }
		}

        public bool IntegrateAnalytics
        {
            get
            {
                bool integrateAnalytics = false;
                // TryParse leaves the value false when the registry value is missing or is not
                // "true" or "false", ignoring case.
                bool.TryParse((string)Reg.Default.GetValue(Key, "IntegrateAnalytics"), out integrateAnalytics);
                return integrateAnalytics;
            }
        }
        
	}

	public class NewInstance : Instance
	{
		public NewInstance(CommandLine commandLine)
			: base(commandLine)
		{
		}

		public override string Key
		{
			// Because Name can derive from the database names, changing those names also changes
			// which registry key Version, Dir and IntegrateAnalytics read.
			get { return Constants.UninstallKey + @"\" + Name; }
		}

		public override bool IsInstalled
		{
			get { return false; }
		}

        public override string Name
		{
			get
			{
				// For example, with no -InstanceName, enterprise "Sales" and no datamart name, the
				// result is "Sales to Sales-datamart".
				return _commandLine.InstanceName.OrElse(AutomaticInstanceName).OrElse(Constants.AppName);
			}
		}

		private string AutomaticInstanceName
		{
			get { return Enterprise.DbName + " to " + Datamart.DbName; }
		}

		protected override DatabaseParameters CreateEnterpriseParameters()
		{
			return new NewInstanceDatabaseParameters(_commandLine.Enterprise, Constants.Enterprise);
		}

		protected override DatabaseParameters CreateDatamartParameters()
		{
			// The Enterprise object itself is passed in, so the datamart's derived name tracks
			// later enterprise name changes.
			return new NewDatamartDatabaseParameters(_commandLine.Datamart, Enterprise);
		}

        protected override DatabaseParameters CreateAnalyticsParameters()
        {
            return new NewAnalyticsDatabaseParameters(_commandLine.Analytics, Enterprise);
        }
	}

	public class ExistingInstance : Instance
	{
		private readonly string _key;

		public ExistingInstance(string key, CommandLine commandLine)
			: base(commandLine)
		{
			_key = key;
		}

		public override string Key
		{
			get { return _key; }
		}

		public override bool IsInstalled
		{
			get { return true; }
		}

		public override string Name
		{
			// Takes the text after the last backslash. For example, a key ending in
			// "\ElviRa.DatamartLoader\Sales" gives the name "Sales".
			get { return _key.Substring(_key.LastIndexOf('\\') + 1); }
		}

		protected override DatabaseParameters CreateEnterpriseParameters()
		{
			return new ExistingInstanceDatabaseParameters(Constants.Enterprise, Key, _commandLine.Enterprise);
		}

		protected override DatabaseParameters CreateDatamartParameters()
		{
			return new ExistingInstanceDatabaseParameters(Constants.Datamart, Key, _commandLine.Datamart);
		}

		protected override DatabaseParameters CreateAnalyticsParameters()
		{
			return new ExistingInstanceDatabaseParameters(Constants.Analytics, Key, _commandLine.Analytics);
		}
	}

}
