/*
 * Wraps ADO.NET calls against SQL Server for a setup program: it builds connection strings, opens
 * connections and runs statements, scalar queries and table queries, and it probes a server or
 * database for versions, permissions, configuration and object names. Connections are passed
 * around as plain objects and cast to SqlConnection inside each method, so callers must pass what
 * GetConnection returned. Most helpers switch the connection's current database for one call and
 * then switch it back, so the connection's database context is shared state that they leave as
 * they found it. SQL scripts are split into batches on GO lines, and a DataRow extension reads
 * typed column values with DBNull mapped to null where the type allows it.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using ElviRa.Utility.Extensions;
using System.Security;

namespace ElviRa.Setup.Utility {
	/// <summary>
	/// All members are static; the connection object passed to each call carries the state,
	/// including its current database.
	/// </summary>
	public sealed class Database {

		/// <summary>
		/// Matches any run of whitespace, so Clean can fold multi-line server messages into one
		/// line.
		/// </summary>
		private static readonly Regex _whitespaces = new Regex(@"\s+", RegexOptions.Compiled);
		/// <summary>
		/// A CommandTimeout of zero lets commands run without a time limit, so long setup scripts
		/// are not cut off.
		/// </summary>
		private const int TimeoutSeconds = 0;

		/// <summary>
		/// Public callers always get pooled connections; only this class's own setup connections
		/// turn pooling off.
		/// </summary>
		public static string BuildConnectionString(string app, string instance, string server, string database, string username, string password) {
			return BuildConnectionString(app, instance, server, database, username, password, true);
		}

		private static string BuildConnectionString(string app, string instance, string server, string database, string username, string password, bool pooling) {
			// A connect timeout of 5 seconds makes an unreachable server fail fast; Enlist is off,
			// so connections do not join an ambient transaction.
			var builder = new SqlConnectionStringBuilder() {
				ApplicationName = ApplicationName(app, instance),
				DataSource = server,
				ConnectTimeout = 5,
				Pooling = pooling,
				Enlist = false,
				Encrypt = false,
			};

			if (!string.IsNullOrEmpty(database)) {
				builder.InitialCatalog = database;
			}

			// An empty user name selects Windows authentication, and the password is then ignored.
			if (string.IsNullOrEmpty(username)) {
				builder.IntegratedSecurity = true;
			}
			else {
				builder.UserID = username;
				builder.Password = password;
			}

			return builder.ConnectionString;
		}

		/// <summary>
		/// For example, app "App" with instance "Inst" gives "App (Inst)"; a null or blank instance
		/// leaves just "App".
		/// </summary>
		private static string ApplicationName(string app, string instance) {
			string result = app;
			if(!string.IsNullOrWhiteSpace(instance)) {
				result += " (" + instance + ")";
			}
			return result;
		}

		/// <summary>
		/// The result depends only on whether a user name was given, matching the rule
		/// BuildConnectionString uses to choose integrated security.
		/// </summary>
		public static bool IsUsingTrustedAuth(string server, string user, string password) {
			return string.IsNullOrEmpty(user);
		}

		static private string ConnectionString(string server, string user, string password) {
			return BuildConnectionString("ElviRa Setup", null, server, null, user, password, false);
		}

		/// <summary>
		/// Returns an already opened SqlConnection typed as IDisposable; the caller owns it and
		/// must dispose it.
		/// </summary>
		public static IDisposable GetConnection(string server, string user, string password) {
			SqlConnection cn = new SqlConnection(ConnectionString(server, user, password));
			cn.Open();
			return cn;
		}

		public static string UseMasterDatabase(object cnobj) {
			return UseDatabase("master", cnobj);
		}

		/// <summary>
		/// Returns the previous database name so the caller can restore it later; when the
		/// connection is already in the target database, no round trip is made.
		/// </summary>
		public static string UseDatabase(string database, object cnobj) {
			SqlConnection cn = (SqlConnection)cnobj;
			string prevdb = cn.Database;
			if(prevdb != database) {
				cn.ChangeDatabase(database);
			}
			return prevdb;
		}

		public static void ExecuteSql(string sql, object cn, Action<string> infoCallback = null) {
			ExecuteSql(sql, null, cn, null, infoCallback);
		}

		public static void ExecuteSql(string sql, string database, object cnobj, Action<string> infoCallback = null) {
			ExecuteSql(sql, database, cnobj, null, infoCallback);
		}

		public static void ExecuteSql(string sql, object cn, object[] args, Action<string> infoCallback = null) {
			ExecuteSql(sql, null, cn, args, infoCallback);
		}

		static private void ExecuteSql(string sql, string database, object cnobj, object[] args, Action<string> infoCallback) {
			SqlConnection cn = (SqlConnection)cnobj;
			using(SqlCommand cmd = new SqlCommand(sql, cn)) {
				if (args!=null) {
					for(int i=0; i<args.Length; i++) {
						cmd.Parameters.AddWithValue("@"+(i+1), args[i]);
					}
				}

				cmd.CommandTimeout = TimeoutSeconds;
				string prevdb=cn.Database;
				SqlInfoMessageEventHandler infoCaller = null;
				try {
					// A null database means the statement runs in whatever database the connection
					// is already using.
					if(database != null) {
						cn.ChangeDatabase(database);
					}
					if(infoCallback != null) {
						// The handler is attached only for the length of this call, so messages
						// from PRINT or low-severity RAISERROR reach the callback as they arrive,
						// one per SqlError.
						infoCaller = (sender, eventArgs) => {
							foreach (var error in eventArgs.Errors.Cast<SqlError>()) {
								infoCallback(Clean(error.Message));
							}

						};
						cn.InfoMessage += infoCaller;
					}
					cmd.ExecuteNonQuery();
				} catch(SqlException x) {
					// Severity 10 and below is informational, so a single low-severity error is
					// swallowed; anything of severity 11 or more, or several errors at once, is
					// rethrown wrapped with the SQL text as the message.
					if (x.Class >= 11 || x.Errors.Count>1) {
						throw new ApplicationException(sql, x);
					}
				} finally {
					// Removing a null handler has no effect, so this line is harmless when no
					// callback was given.
					cn.InfoMessage -= infoCaller;
					// ChangeDatabase needs an open connection, and a severe error can close it, so
					// the previous database is restored only when the connection is still open and
					// was actually switched.
					if(cn.State == ConnectionState.Open && prevdb != cn.Database) {
						cn.ChangeDatabase(prevdb);
					}
				}
			}
		}

		/// <summary>
		/// For example, "Line1\r\n   Line2" becomes "Line1 Line2".
		/// </summary>
		private static string Clean(string message) {
			return _whitespaces.Replace(message, " ");
		}

		/// <summary>
		/// Doubles each closing bracket so a name stays inside [ ] delimiters: "a]b" becomes "a]]b"
		/// and is written as [a]]b].
		/// </summary>
		private static string QuoteName(string name) {
			return name == null ? null : name.Replace("]", "]]");
		}

		public static object ScalarSql(string sql, object cnobj) {
			return ScalarSql(sql, null, cnobj);
		}

		/// <summary>
		/// Returns the first column of the first row, or null when there are no rows or when a
		/// swallowed low-severity error stopped the query.
		/// </summary>
		public static object ScalarSql(string sql, string database, object cnobj) {
			object result=null;
			SqlConnection cn = (SqlConnection)cnobj;
			using(SqlCommand cmd = new SqlCommand(sql, cn)) {
				cmd.CommandTimeout = TimeoutSeconds;
				string prevdb=cn.Database;
				try {
					if(database != null) {
						cn.ChangeDatabase(database);
					}
					result = cmd.ExecuteScalar();
				} catch(SqlException x) {
					if (x.Class >= 11 || x.Errors.Count>1) {
						throw new ApplicationException(sql, x);
					}
				} finally {
					if(cn.State == ConnectionState.Open && prevdb != cn.Database) {
						cn.ChangeDatabase(prevdb);
					}
				}
			}
			return result;
		}

		public static DataTable SelectSql(string sql, object cnobj) {
			return SelectSql(sql, null, cnobj);
		}

		/// <summary>
		/// Follows the same switch, catch and restore rules as ExecuteSql; when a low-severity
		/// error is swallowed, the returned table may be empty or only partly filled.
		/// </summary>
		public static DataTable SelectSql(string sql, string database, object cnobj) {
			SqlConnection cn = (SqlConnection)cnobj;
			using(SqlCommand cmd = new SqlCommand(sql, cn)) {
				using(SqlDataAdapter da = new SqlDataAdapter(cmd)) {
					cmd.CommandTimeout = TimeoutSeconds;
					string prevdb=cn.Database;
					// With MissingSchemaAction.Add, Fill creates the columns of the empty table
					// from the result set.
					da.MissingSchemaAction = MissingSchemaAction.Add;
					DataTable tbl=new DataTable();
					try {
						if(database != null) {
							cn.ChangeDatabase(database);
						}
						da.Fill(tbl);
					} catch(SqlException x) {
						if (x.Class >= 11 || x.Errors.Count>1) {
							throw new ApplicationException(sql, x);
						}
					} finally {
						if(cn.State == ConnectionState.Open && prevdb != cn.Database) {
							cn.ChangeDatabase(prevdb);
						}
					}
					return tbl;
				}
			}
		}

		/// <summary>
		/// Forces every other connection off the database by taking it offline, then brings it back
		/// online. The online step is guarded for hosts that expose a database named rdsadmin with
		/// its own procedure for this. A failure to take it offline is ignored; a failure to bring
		/// it back online is passed on.
		/// </summary>
		public static void ShakeDatabase(string database, object cn) {
			string dboffline = string.Format("ALTER DATABASE [{0}] SET OFFLINE WITH ROLLBACK IMMEDIATE", QuoteName(database));
			string dbonline = string.Format("IF (EXISTS (SELECT name FROM master.dbo.sysdatabases WHERE name = 'rdsadmin')) BEGIN IF EXISTS(SELECT * FROM rdsadmin.sys.objects WHERE name LIKE N'rds_set_database_online' AND type IN(N'P', N'PC')) BEGIN EXEC rdsadmin.dbo.rds_set_database_online [{0}] END ELSE BEGIN ALTER DATABASE [{0}] SET ONLINE END END ELSE BEGIN ALTER DATABASE [{0}] SET ONLINE END", QuoteName(database));
			try {
				// Switching to master first keeps this connection out of the database being taken
				// offline; the switch is not undone afterwards.
				Database.UseMasterDatabase(cn);
				Database.ExecuteSql(dboffline, cn);
			} catch {
				return;
			}
			// This runs outside the try, so an error while bringing the database back online
			// reaches the caller.
			Database.ExecuteSql(dbonline, cn);
		}

		/// <summary>
		/// Rolls back and disconnects other sessions; the database stays single-user until
		/// ReleaseExclusiveUse is called.
		/// </summary>
		public static void TakeExclusiveUse(string database, object cn) {
			string sql = string.Format("ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE", QuoteName(database));
			Database.ExecuteSql(sql, cn);
		}

		public static void ReleaseExclusiveUse(string database, object cn) {
			string sql = string.Format("ALTER DATABASE [{0}] SET MULTI_USER", QuoteName(database));
			Database.ExecuteSql(sql, cn);
		}

		public static string[] GetDatabaseNames(object cn) {
			ArrayList dbs = new ArrayList();
			// The query names master explicitly, so it works from any current database.
			using(SqlCommand cmd = new SqlCommand("select name from master.dbo.sysdatabases", cn as SqlConnection)) {
				using(IDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult)) {
					int nameordinal = reader.GetOrdinal("name");
					while(reader.Read()) {
						dbs.Add(reader.GetString(nameordinal));
					}
				}
			}
			return (string[])dbs.ToArray(typeof(string));
		}

		/// <summary>
		/// Array.BinarySearch requires this array to stay sorted under the case-insensitive
		/// comparer; adding a name out of order would make IsSystem miss entries.
		/// </summary>
		static private readonly string[] SystemDatabases={"master", "model", "msdb", "tempdb"};

		/// <summary>
		/// The connection is opened and disposed at once; a failure either returns false or
		/// rethrows the original exception, depending on throwOnFail.
		/// </summary>
		public static bool TestConnection(string server, string user, string password, bool throwOnFail) {
			try {
				using(GetConnection(server, user, password)) {
					return true;
				}
			} catch {
				if(throwOnFail) {
					throw;
				}
				return false;
			}
		}

		/// <summary>
		/// Returns true whenever the query against SystemControl raises no error of severity 11 or
		/// more, even if no Version row exists and version stays null; a missing table raises such
		/// an error and gives false, and failing to switch to the database also gives false.
		/// </summary>
		public static bool IsR5(string database, object cn, out string version) {
			bool isR5=false;
			version=null;
			try {
				string prevdb=UseDatabase(database, cn);
				try {
					version = ScalarSql("select [Value] from dbo.[SystemControl] where [Name]='Version'", cn) as string;
					isR5=true;
				} catch(ApplicationException) {
				} finally {
					// Restores the caller's database even when the query failed.
					UseDatabase(prevdb, cn);
				}
			} catch(SqlException) {
			}
			return isR5;
		}

		public static bool IsVirgin(string database, object cn) {
			bool isVirgin=false;
			try {
				string prevdb=UseDatabase(database, cn);
				try {
					// Each objectproperty term is 1 when that name is a user table and 0
					// otherwise, so the sum counts which of the six tables exist; for example, if
					// only Audit and Login exist the sum is 2 and the result is false.
					isVirgin = (Convert.ToInt32(ScalarSql(@"
				select
					isnull(objectproperty(object_id('IDSource'), 'IsUserTable'), 0) +
					isnull(objectproperty(object_id('Audit'), 'IsUserTable'), 0) +
					isnull(objectproperty(object_id('BaseAsset'), 'IsUserTable'), 0) +
					isnull(objectproperty(object_id('String'), 'IsUserTable'), 0) +
					isnull(objectproperty(object_id('Login'), 'IsUserTable'), 0) +
					isnull(objectproperty(object_id('ProfileName'), 'IsUserTable'), 0)", cn))==0);
				} catch(ApplicationException) {
				} finally {
					UseDatabase(prevdb, cn);
				}
			} catch(SqlException) {
			}
			return isVirgin;
		}

		public static bool IsSystem(string database) {
			return (Array.BinarySearch(SystemDatabases, database, CaseInsensitiveComparer.Default) >= 0);
		}

		/// <summary>
		/// Results of both queries go into one Hashtable; the second query writes later, so it
		/// overwrites any key the first one also produced, and NULL values are skipped.
		/// </summary>
		public static IDictionary GetServerInfo(object cn) {
			IDictionary data = new Hashtable();
			try {
				// If xp_msver fails, the SqlException is swallowed and the dictionary still gets
				// the second query's values.
				using(SqlCommand cmd = new SqlCommand("exec master..xp_msver", cn as SqlConnection)) {
					using(IDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult)) {
						int nameord = reader.GetOrdinal("Name");
						int valueord = reader.GetOrdinal("Character_Value");
						while(reader.Read()) {
							if(!reader.IsDBNull(valueord)) {
								data[reader.GetString(nameord)] = reader.GetString(valueord);
							}
						}
					}
				}
			} catch(SqlException) {
			}
			try {
				using(SqlCommand cmd = new SqlCommand(@"select [Version]=@@VERSION,[ProductVersion]=SERVERPROPERTY('ProductVersion'),[ProductLevel]=SERVERPROPERTY('ProductLevel'),[Edition]=SERVERPROPERTY('Edition'),[Collation]=SERVERPROPERTY('Collation'),[IsIntegratedSecurityOnly]=SERVERPROPERTY('IsIntegratedSecurityOnly'),[IsFulltextInstalled]=FULLTEXTSERVICEPROPERTY('IsFulltextInstalled')", cn as SqlConnection)) {
					using(IDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult|CommandBehavior.SingleRow)) {
						reader.Read();
						for(int n=0; n<reader.FieldCount; n++) {
							if(!reader.IsDBNull(n)) {
								data[reader.GetName(n)] = reader.GetValue(n);
							}
						}
					}
				}
			} catch(SqlException) {
			}
			return data;
		}

		/// <summary>
		/// Holds the answers of GetPermissions as fixed flags.
		/// </summary>
		public class Permissions {
			public readonly bool CanCreateDatabase;
			public readonly bool CanAlterDatabase;
			public readonly bool CanAlterOfflineDatabase;
			public readonly bool CanAddLogin;
			public readonly bool CanGrantAccess;
			public readonly bool CanAddRoleMember;
			public readonly bool CanExecuteDDL;
			
			/// <summary>
			/// The offline-alter flag comes last and defaults to false, so argument order differs
			/// from field order; GetPermissions passes it last.
			/// </summary>
			internal Permissions(bool createdb, bool alterdb, bool addlogin, bool grant, bool addrolemember, bool execddl, bool alteroffdb=false) {
				CanCreateDatabase=createdb;
				CanAlterDatabase=alterdb;
				CanAlterOfflineDatabase=alteroffdb;
				CanAddLogin=addlogin;
				CanGrantAccess=grant;
				CanAddRoleMember=addrolemember;
				CanExecuteDDL=execddl;
			}
		}

		/// <summary>
		/// Without a database, only server-level roles and permissions are checked; with one,
		/// database roles such as db_owner are checked as well.
		/// </summary>
		public static Permissions GetPermissions(string database, object cn) {
			string prevdb=null;
			try {
				string sql=
@"select
					[CanCreateDatabase] = IS_SRVROLEMEMBER('sysadmin') | IS_SRVROLEMEMBER('dbcreator') | HAS_PERMS_BY_NAME(null, null, 'CREATE ANY DATABASE'),
					[CanAlterDatabase] = IS_SRVROLEMEMBER('sysadmin') | IS_SRVROLEMEMBER('dbcreator') | HAS_PERMS_BY_NAME(null, null, 'CREATE ANY DATABASE'),
					[CanAlterOfflineDatabase] = IS_SRVROLEMEMBER('sysadmin') | IS_SRVROLEMEMBER('dbcreator'),
					[CanAddLogin] = IS_SRVROLEMEMBER('sysadmin') | IS_SRVROLEMEMBER('securityadmin') | HAS_PERMS_BY_NAME(null, null, 'ALTER ANY LOGIN'),
					[CanGrantAccess] = IS_SRVROLEMEMBER('sysadmin') | HAS_PERMS_BY_NAME(null, null, 'ALTER ANY LOGIN'),
					[CanAddRoleMember] = IS_SRVROLEMEMBER('sysadmin') | HAS_PERMS_BY_NAME(null, null, 'ALTER ANY LOGIN'),
					[CanExecuteDDL] = IS_SRVROLEMEMBER('sysadmin') | HAS_PERMS_BY_NAME(null, null, 'CREATE ANY DATABASE')";

				if(database!=null) {
					sql=
@"select
						[CanCreateDatabase] = IS_SRVROLEMEMBER('sysadmin') | IS_SRVROLEMEMBER('dbcreator') | HAS_PERMS_BY_NAME(null, null, 'CREATE ANY DATABASE'),
						[CanAlterDatabase] = IS_SRVROLEMEMBER('sysadmin') | IS_SRVROLEMEMBER('dbcreator') | IS_MEMBER('db_owner'),
						[CanAlterOfflineDatabase] = IS_SRVROLEMEMBER('sysadmin') |  HAS_PERMS_BY_NAME(null, null, 'ALTER ANY DATABASE'),
						[CanAddLogin] = IS_SRVROLEMEMBER('sysadmin') | IS_SRVROLEMEMBER('securityadmin') | HAS_PERMS_BY_NAME(null, null, 'ALTER ANY LOGIN'),
						[CanGrantAccess] = IS_SRVROLEMEMBER('sysadmin') | IS_MEMBER('db_owner') | IS_MEMBER('db_accessadmin') | HAS_PERMS_BY_NAME(null, null, 'ALTER ANY LOGIN'),
						[CanAddRoleMember] = IS_SRVROLEMEMBER('sysadmin') | IS_MEMBER('db_owner') | HAS_PERMS_BY_NAME(null, null, 'ALTER ANY LOGIN'),
						[CanExecuteDDL] = IS_SRVROLEMEMBER('sysadmin') | IS_MEMBER('db_owner') | IS_MEMBER('db_ddladmin') | HAS_PERMS_BY_NAME('dbo', 'SCHEMA', 'ALTER')";
					// IS_MEMBER and the schema permission check are evaluated in the current
					// database, so the switch must happen before the command runs.
					prevdb = UseDatabase(database, cn);
				}

				using(SqlCommand cmd = new SqlCommand(sql, cn as SqlConnection)) {
					using(IDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult|CommandBehavior.SingleRow)) {
						reader.Read();
						// Each flag is true only when the column's boxed value equals the integer
						// 1; 0, DBNull or any other value reads as false.
						return new Permissions(reader["CanCreateDatabase"].Equals(1), reader["CanAlterDatabase"].Equals(1), reader["CanAddLogin"].Equals(1), reader["CanGrantAccess"].Equals(1), reader["CanAddRoleMember"].Equals(1), reader["CanExecuteDDL"].Equals(1), reader["CanAlterOfflineDatabase"].Equals(1));
					}
				}
			} catch(SqlException) {
				// Any SqlException gives an object with every permission denied, and the finally
				// block still restores the previous database.
				return new Permissions(false, false, false, false, false, false);
			} finally {
				if(prevdb!=null) {
					UseDatabase(prevdb, cn);
				}
			}
		}

		/// <summary>
		/// Returns null when the value is missing, unreadable or not "true"/"false" in any casing;
		/// otherwise it returns the parsed flag.
		/// </summary>
		public static bool? IsFeatureGuidanceEnabled (string database, object cn) {
			string isFeatureGuidanceEnabled = null;
			try {
				isFeatureGuidanceEnabled = (string)Database.ScalarSql("select [Value] from dbo.[SystemConfig] where [Name]='FeatureGuidance.Enabled'", database, cn);
			} catch(ApplicationException) { }

			bool v;
			if(!bool.TryParse(isFeatureGuidanceEnabled, out v))
				return null;
				
			return v;
		}

		/// <summary>
		/// Any failure is swallowed and leaves the defaults, "Enterprise" and a null version; if
		/// product is read but the version text is missing or malformed, product keeps the value it
		/// read.
		/// </summary>
		public static void GetConfig(string database, object cn, out string product, out Version version) {
			product="Enterprise";
			version=null;
			string prevdb = null;
			try {
				prevdb = Database.UseDatabase(database, cn);
				product=(string)ScalarSql("select isnull((select [Value] from dbo.[SystemConfig] where [Name]='Product'), N'Enterprise')", cn);
				// For example, "5.2.1" becomes a Version with Major 5, Minor 2 and Build 1; a null
				// value throws ArgumentNullException, which the empty catch absorbs.
				version=new Version((string)ScalarSql("select [Value] from dbo.[SystemConfig] where [Name]='Version'", cn));
			}catch {
			}finally {
				if(prevdb!=null) {
					Database.UseDatabase(prevdb, cn);
				}
			}

		}

		public static string GetStoredThumbprint(string database, object cn) {
			string prevdb=null;
			try {
				prevdb = Database.UseDatabase(database, cn);
				// The call is wrapped in exec so the batch still compiles when the function does
				// not exist; the else branch and the catch both yield an empty string.
				return (string)ScalarSql("if OBJECT_ID('dbo.Thumbprint', 'FN') is not null exec('select dbo.Thumbprint()') else select N''", cn);
			}catch {
				return "";
			}finally {
				if(prevdb!=null) {
					Database.UseDatabase(prevdb, cn);
				}
			}

		}

		public static bool IsSqlServerMixedMode(string server, string user, string password)
		{
			string value = "";

			// The command's using does not dispose the connection; CommandBehavior.CloseConnection
			// closes it when the reader is disposed.
			using (SqlCommand cmd = new SqlCommand("EXEC xp_loginconfig 'login mode'", GetConnection(server, user, password) as SqlConnection))
			{
				using (IDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SingleRow | CommandBehavior.CloseConnection))
				{
					while (reader.Read())
					{
						if (reader.GetString(reader.GetOrdinal("name")) == "login mode")
						{
							value = reader.GetString(reader.GetOrdinal("config_value"));
						}
					}
				}
			}

			// Returns false when no row named "login mode" came back, since value stays empty.
			return value.EqualsIgnoringCase("mixed");
		}

        private static string[] SplitSqlBatches(string sql) {
            return _rxGo.Split(sql);
        }

        /// <summary>
        /// Counts newlines plus one, so "A\n" gives 2 and an empty string gives 1.
        /// </summary>
        private static int LineCount(string s) {
            int l = 1;
            for(int p = s.IndexOf('\n', 0); p >= 0; p = s.IndexOf('\n', p + 1)) {
                l++;
            }
            return l;
        }

        /// <summary>
        /// Matches a line that holds only GO, in any casing and with optional spaces or tabs around
        /// it, together with its line ending; a line such as "GO 5" is not matched.
        /// </summary>
        static readonly Regex _rxGo=new Regex(@"^[ \t]*GO[ \t]*\r?$\n?", RegexOptions.CultureInvariant|RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.Compiled);

        public static void ForEachBatch(string sql, Action<string, int> action) {
            int line = 1;
            foreach(string batch in SplitSqlBatches(sql)) {
	            string trimmed=batch.Trim();
                if(trimmed!=string.Empty) {
                    action(trimmed, line);
                }
                line += LineCount(batch);
            }
        }

        /// <summary>
        /// Names a database object as text such as "TABLE dbo.Audit", so lists of objects can be
        /// compared as sets of strings.
        /// </summary>
        public class Descriptor {
            public Descriptor(string type, string name, string schema) {
                _description = type + " " + schema + "." + name;
            }

            readonly string _description;

            public override int GetHashCode() {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(_description);
            }

            /// <summary>
            /// Comparison ignores case, as GetHashCode does, so descriptors that differ only in case
            /// are equal and hash alike.
            /// </summary>
            public override bool Equals(object obj) {
                Descriptor desc = obj as Descriptor;
                return (desc == null) ? base.Equals(obj) : _description.EqualsIgnoringCase(desc._description);
            }

            public override string ToString() {
                return _description;
            }
        }

        /// <summary>
        /// Maps sys.objects type codes to words, so constraints, functions and triggers each get a
        /// type name; it leaves out objects shipped with SQL Server and any object whose parent was
        /// shipped.
        /// </summary>
        private static readonly string _getobjectnamessql = @"
			SELECT
				Type = CASE type
					WHEN 'U' THEN 'TABLE'
					WHEN 'PK' THEN 'PRIMARY'
					WHEN 'UQ' THEN 'UNIQUE'
					WHEN 'F' THEN 'FOREIGN'
					WHEN 'C' THEN 'CHECK'
					WHEN 'D' THEN 'DEFAULT'
					WHEN 'V' THEN 'VIEW'
					WHEN 'FN' THEN 'FUNCTION'
					WHEN 'IF' THEN 'FUNCTION'
					WHEN 'TF' THEN 'FUNCTION'
					WHEN 'P' THEN 'PROCEDURE'
					WHEN 'TR' THEN 'TRIGGER'
				END,
				Name = name,
				[Schema] = SCHEMA_NAME(schema_id)
			FROM sys.objects
			WHERE type IN ('U','PK','UQ','F','C','D','V','FN','IF','TF','P','TR')
			AND ObjectProperty(object_id, N'IsMSShipped')=0 AND (parent_object_id=0 OR ObjectProperty(parent_object_id, N'IsMSShipped')=0)";

		/// <summary>
		/// Indexes named like a primary key or unique constraint are left out, since the object
		/// query already lists them as PRIMARY or UNIQUE; heaps have no index name and are left out
		/// by the NOT NULL test.
		/// </summary>
		private static readonly string _getindexnamessql = @"
			SELECT IndexName = i.name, [Schema] = SCHEMA_NAME(schema_id)
			FROM sys.indexes i
			join sys.objects o on o.object_id=i.object_id
			WHERE
				OBJECTPROPERTY(i.object_id, 'IsMSShipped') = 0
				AND INDEXPROPERTY(i.object_id,i.name,'IsHypothetical') = 0
				AND INDEXPROPERTY(i.object_id,i.name,'IsStatistics') = 0
				AND i.name IS NOT NULL
				AND i.name NOT IN (select name from sys.objects where type IN ('PK','UQ'))";

		private static readonly string _getudtts = @"
			SELECT Name = name, [Schema] = SCHEMA_NAME(schema_id)
			FROM sys.table_types
			WHERE is_user_defined = 1";

		/// <summary>
		/// Names are written as table.statistic, so a statistic s1 on Orders gives "STATISTICS
		/// dbo.Orders.s1".
		/// </summary>
		private static readonly string _getstatnamessql = @"
			SELECT Name = o.name + '.' + s.name, [Schema] = SCHEMA_NAME(schema_id)
			FROM sys.stats s
			join sys.objects o on o.object_id=s.object_id
			WHERE user_created = 1 AND auto_created = 0";

		/// <summary>
		/// The four queries run one after another on the same connection, and each reader is closed
		/// before the next command starts, because a connection can hold only one open reader
		/// unless MARS is enabled.
		/// </summary>
		public static Descriptor[] GetObjectNames(object cn) {

            ArrayList names = new ArrayList();
            using(SqlCommand cmd = new SqlCommand(_getobjectnamessql, cn as SqlConnection)) {
                using(IDataReader reader = cmd.ExecuteReader()) {
                    while(reader.Read()) {
                        names.Add(new Descriptor((string)reader[0], (string)reader[1], (string)reader[2]));
                    }
                    reader.Close();
                }
            }
            using(SqlCommand cmd = new SqlCommand(_getindexnamessql, cn as SqlConnection)) {
                using(IDataReader reader = cmd.ExecuteReader()) {
                    while(reader.Read()) {
                        names.Add(new Descriptor("INDEX", (string)reader[0], (string)reader[1]));
                    }
                    reader.Close();
                }
            }
            using(SqlCommand cmd = new SqlCommand(_getudtts, cn as SqlConnection)) {
                using(IDataReader reader = cmd.ExecuteReader()) {
                    while(reader.Read()) {
                        names.Add(new Descriptor("TYPE", (string)reader[0], (string)reader[1]));
                    }
                    reader.Close();
                }
            }
            using(SqlCommand cmd = new SqlCommand(_getstatnamessql, cn as SqlConnection)) {
                using(IDataReader reader = cmd.ExecuteReader()) {
                    while(reader.Read()) {
                        names.Add(new Descriptor("STATISTICS", (string)reader[0], (string)reader[1]));
                    }
                    reader.Close();
                }
            }

            return (Descriptor[])names.ToArray(typeof(Descriptor));
        }

		public Database() {}
	}

	public static class DataRowExtensions {
		/// <summary>
		/// Builds one converter for each closed type T the first time that type is used, and reuses
		/// it on every later call.
		/// </summary>
		static class UnboxT<T> {

			internal static readonly Converter<object, T> Unbox = Create(typeof(T));

			private static Converter<object, T> Create(Type type) {
				if(type.IsValueType) {
					// For a Nullable<X>, reflection binds NullableField to X, so DBNull becomes an
					// empty nullable.
					if(type.IsGenericType && !type.IsGenericTypeDefinition && typeof(Nullable<>) == type.GetGenericTypeDefinition()) {
						return (Converter<object, T>)Delegate.CreateDelegate(typeof(Converter<object, T>), typeof(UnboxT<T>).GetMethod("NullableField", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).MakeGenericMethod(type.GetGenericArguments()[0]));
					}
					// Other value types are cast directly, so DBNull throws InvalidCastException;
					// unboxing also needs the exact type, so a boxed long read as int throws as
					// well.
					return new Converter<object, T>(ValueField);
				}
				else {
					// Reference types map DBNull to null, so Field<string> on a DBNull column
					// returns null.
					return new Converter<object, T>(ReferenceField);
				}
			}

			private static Nullable<TElem> NullableField<TElem>(object value) where TElem : struct {
				return (DBNull.Value == value ? new Nullable<TElem>() : (TElem)value);
			}

			private static T ReferenceField(object value) {
				return (DBNull.Value != value ? (T)value : default(T));
			}

			private static T ValueField(object value) {
				return (T)value;
			}
		}

		/// <summary>Gets the typed column value.</summary>
		/// <typeparam name="T">The target type.</typeparam>
		/// <param name="row">The <see cref="T:System.Data.DataRow"/>.</param>
		/// <param name="columnName">The column name.</param>
		/// <returns>The typed value of the specified column.</returns>
		/// <exception cref="T:System.IndexOutOfRangeException">
		/// 	<para>The specified column does not exist.</para>
		/// 	<para>-or-</para>
		/// 	<para>The specified row has been deleted.</para>
		/// </exception>
		/// <exception cref="T:System.InvalidCastException">
		/// 	<para>The value could not be cast to type <typeparamref name="T"/>.</para>
		/// 	<para>-or-</para>
		/// 	<para><typeparamref name="T"/> is a non-nullable value type and the column value is null.</para>
		/// </exception>
		public static T Field<T>(this System.Data.DataRow row, string columnName) {
			// For example, a DBNull column read as int? gives null, and the same column read as
			// int throws.
			return UnboxT<T>.Unbox(row[columnName]);
		}
	}
}
