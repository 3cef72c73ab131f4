/*
 * Resolves the connection settings (server, user, password, name) for the enterprise, datamart and
 * analytics databases of one setup instance, and queries a server about them. The new-instance
 * classes take values from the command line with fixed defaults, and derive the datamart and
 * analytics names from the enterprise name when none is given. The existing-instance class falls
 * back to values stored in the instance's registry key, prefixed by the database type.
 * DatabaseRuntimeInfo reads those settings through Wizard.DatabaseInfoContext and opens a new
 * connection for each query. It caches the database list, permissions, server info and product
 * versions for its own lifetime, so later edits to the context do not refresh those results.
 */
using System;
using System.Collections.Generic;
using ElviRa.Morpheus.Setup.Install;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup
{
	public class WebAppDbParameters
    {
        public string WebAppDbUser { get; set; }
        public string WebAppDbPassword { get; set; }
    }

    /// <summary>
    /// Derives from Wizard.DatabaseInfoContext so that DatabaseRuntimeInfo can query a server with
    /// these settings.
    /// </summary>
    public abstract class DatabaseParameters : Wizard.DatabaseInfoContext
    {
		protected readonly CommandLine.DatabaseCommandLine _commandLine;
        private readonly WebAppDbParameters _webAppDbParams = new WebAppDbParameters();
		protected String _dbName;

		protected DatabaseParameters(CommandLine.DatabaseCommandLine commandLine, string type)
		{
			_commandLine = commandLine;
			Type = type;
		}

		public String DbServer { get; protected set; }
		public String DbUser { get; protected set; }
		public String DbPassword { get; protected set; }

		public string Type { get; private set; }

        public WebAppDbParameters WebAppDbParameters
        {
            get { return _webAppDbParams; }
        }

		/// <summary>
		/// Replaces the connection credentials only. DbName keeps its current value or its derived
		/// or registry value.
		/// </summary>
		public void SetDatabaseInfo(String server, String user, String password)
		{
			DbServer = server;
			DbUser = user;
			DbPassword = password;
		}

		public virtual String DbName
		{
			get { return _dbName; }
			set { _dbName = value; }
		}

		/// <summary>
		/// Always false for the NewInstanceDatabaseParameters branch, because its SecureUser is
		/// null.
		/// </summary>
		public bool IsSecureUserInstalled
		{
			get { return !string.IsNullOrEmpty(SecureUser); }
		}

        public Utility.Database.DatabaseProductVersion Product { get; set; }

        public abstract string SecureUser { get; }
    }

	public class NewInstanceDatabaseParameters : DatabaseParameters
	{
		public NewInstanceDatabaseParameters(CommandLine.DatabaseCommandLine commandLine, string type)
			: base(commandLine, type)
		{
			// The server defaults to "(local)" and the user and password to empty. The name is
			// left null so that the datamart and analytics subclasses can derive it.
			DbServer = _commandLine.DbServer.OrElse("(local)");
			DbUser = _commandLine.DbUser.OrElse(string.Empty);
			DbPassword = _commandLine.DbPassword.OrElse(string.Empty);
			_dbName = _commandLine.DbName;
		}

		public override string SecureUser
		{
			get { return null; }
		}
	}

	class NewDatamartDatabaseParameters : NewInstanceDatabaseParameters
	{
		private readonly DatabaseParameters _enterprise;

		public NewDatamartDatabaseParameters(CommandLine.DatabaseCommandLine commandLine, DatabaseParameters enterprise)
			: base(commandLine, Constants.Datamart)
		{
			_enterprise = enterprise;
		}

		public override string DbName
		{
			get
			{
				// For example, with enterprise name "Sales" and no datamart name, this yields
				// "Sales-datamart". The name follows later enterprise renames until one is set
				// explicitly.
				return base.DbName.OrElse(_enterprise.DbName + "-datamart");
			}
			set
			{
				// Assigning the value that is already shown (including the derived one) stores
				// nothing, so the name keeps following the enterprise name. Only a different value
				// pins it.
				if (value != DbName)
				{
					base.DbName = value;
				}
			}
		}
	}


	class NewAnalyticsDatabaseParameters : NewInstanceDatabaseParameters
	{
		private readonly DatabaseParameters _enterprise;

		public NewAnalyticsDatabaseParameters(CommandLine.DatabaseCommandLine commandLine, DatabaseParameters enterprise)
			: base(commandLine, Constants.Analytics)
		{
			_enterprise = enterprise;
		}

		public override string DbName
		{
			get
			{
				// For example, enterprise "Sales" with no analytics name yields "Sales-analytics".
				return base.DbName.OrElse(_enterprise.DbName + "-analytics");
			}
			set
			{
				// As with the datamart, assigning the current shown value keeps the name derived
				// from the enterprise name.
				if (value != DbName)
				{
					base.DbName = value;
				}
			}
		}

	}

	public class ExistingInstanceDatabaseParameters : DatabaseParameters
	{
		private readonly string _instanceKey;

		public ExistingInstanceDatabaseParameters(string type, string instanceKey, CommandLine.DatabaseCommandLine commandLine)
			: base(commandLine, type)
		{
			_instanceKey = instanceKey;
			// Precedence is command line, then the registry, then "(local)". The password is never
			// read from the registry, so it is empty unless given on the command line or set
			// through SetDatabaseInfo.
			DbServer = _commandLine.DbServer.OrElse(RegistryValue("DbServer")).OrElse("(local)");
			DbUser = _commandLine.DbUser.OrElse(RegistryValue("DbUser")).OrElse(string.Empty);
			DbPassword = _commandLine.DbPassword.OrElse(string.Empty);
			_dbName = _commandLine.DbName;
		}

		/// <summary>
		/// Only the getter is overridden. Assignments still reach the base setter and _dbName, and
		/// a non-empty value there hides the registry value.
		/// </summary>
		public override string DbName
		{
			get
			{
				return _dbName.OrElse(RegistryValue("DbName"));
			}
		}

		public override string SecureUser
		{
			get { return RegistryValue("SecureUser"); }
		}

		/// <summary>
		/// The value name is Type plus name. For example, Type "Enterprise" and "DbName" reads
		/// EnterpriseDbName from this instance's key.
		/// </summary>
		private string RegistryValue(string name)
		{
			return (string)Utility.Reg.Default.GetValue(_instanceKey, Type + name);
		}
	}

	public class DatabaseRuntimeInfo
	{
		private readonly Wizard.DatabaseInfoContext _context;
		private readonly IDictionary<string, Utility.Database.DatabaseProductVersion> _cache = new Dictionary<string, Utility.Database.DatabaseProductVersion>();
		private Utility.Database.Permissions _permissions;
		private string[] _existingDatabases;
		private IDictionary<string, object> _serverInfo;

		public DatabaseRuntimeInfo(Wizard.DatabaseInfoContext context)
		{
			_context = context;
		}

		public Utility.Database.Permissions Permissions
		{
			get
			{
				// Computed on first read and then reused. A failed query leaves the field null, so
				// the next read retries.
				return _permissions ?? (_permissions = RetrievePermissions());
			}
		}

		private Utility.Database.Permissions RetrievePermissions()
		{
			// The database name is passed only when the database already exists on the server;
			// otherwise the permissions are queried with null.
			using (var connection = GetNewConnection())
				return Utility.Database.GetPermissions(DatabaseExists() ? _context.DbName : null, connection);
		}

		public bool DatabaseExists()
		{
			return DatabaseExists(_context.DbName);
		}

		public bool DatabaseExists(string dbName)
		{
			// BinarySearch needs the array sorted with this same case-insensitive comparer, which
			// RetrieveExistingDatabases guarantees. For example, "sales" finds "Sales".
			return System.Array.BinarySearch(ExistingDatabases, dbName, System.Collections.CaseInsensitiveComparer.Default) >= 0;
		}

		public string[] ExistingDatabases
		{
			get
			{
				return _existingDatabases ?? (_existingDatabases = RetrieveExistingDatabases());
			}
		}

		private string[] RetrieveExistingDatabases()
		{
			using (var connection = GetNewConnection())
			{
				var names = Utility.Database.GetDatabaseNames(connection);
				// This sort order is what makes the binary search in DatabaseExists valid.
				System.Array.Sort(names, System.Collections.CaseInsensitiveComparer.Default);
				return names;
			}
		}

		public IDictionary<string, object> ServerInfo
		{
			get
			{
				return _serverInfo ?? (_serverInfo = RetrieveServerInfo());
			}
		}

		private IDictionary<string, object> RetrieveServerInfo()
		{
			using (var connection = GetNewConnection())
				return Utility.Database.GetServerInfo(connection);
		}

		public string DbServer
		{
			get { return _context.DbServer; }
		}

		public string DbName
		{
			get { return _context.DbName; }
		}

		/// <summary>
		/// Returns a new disposable connection for each call. The Retrieve methods and
		/// ProductVersion wrap it in using so that it is released.
		/// </summary>
		public System.IDisposable GetNewConnection()
		{
			return Utility.Database.GetConnection(_context.DbServer, _context.DbUser, _context.DbPassword);
		}

		public Utility.Database.DatabaseProductVersion ProductVersion()
		{
			return ProductVersion(_context.DbName);
		}

		public Utility.Database.DatabaseProductVersion ProductVersion(string dbName)
		{
			Utility.Database.DatabaseProductVersion product;
			// The cache key is the exact dbName with case-sensitive matching, so "Sales" and
			// "sales" are queried separately. A null name makes TryGetValue throw.
			if (!_cache.TryGetValue(dbName, out product))
				using (var connection = GetNewConnection())
					_cache.Add(dbName, product = Utility.Database.GetDatabaseProductVersion(dbName, connection));
			return product;
		}
	}
}
