/*
 * Static helpers that run the setup program's SQL Server work over a single open connection.
 * GetConnection opens a SqlConnection and hands it back typed as IDisposable, and every other
 * method takes that connection as object and casts it back to SqlConnection. Several methods
 * switch the connection's current database and then restore it, so a caller keeps the database it
 * was on. Execution errors below severity 11 are ignored when only one error was reported; other
 * SQL errors become an ApplicationException that carries the failing SQL text. The helpers cover
 * executing and querying, listing databases and schema objects, reading server info and
 * permissions, and splitting scripts on GO lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace ElviRa.Morpheus.Setup.Utility {
	public static class Database {
		/// <summary>
		/// Read each time a connection string is built, so a change affects only connections opened
		/// after it.
		/// </summary>
		public static int ConnectTimeout = 5;
		private const int TimeoutSeconds = 0; // no timeout

		/// <summary>
		/// The result depends only on user: a null or empty user name selects Windows
		/// authentication, and the server and password are ignored.
		/// </summary>
		public static bool IsUsingTrustedAuth(string server, string user, string password) {
			return string.IsNullOrEmpty(user);
		}
		
		/// <summary>
		/// Pooling is off, so each connection is a new physical one and disposing it really closes
		/// it. Server, user and password are quoted and encoded so their characters cannot end the
		/// value early.
		/// </summary>
		private static string ConnectionString(string server, string user, string password) {
			var userinfo = IsUsingTrustedAuth(server, user, password)
				? "Trusted_Connection=true"
				: string.Format("User ID=\"{0}\";Password=\"{1}\"", user.ConnectionStringValueEncode(), password.ConnectionStringValueEncode());
			return string.Format("Server=\"{0}\";{1};Connect Timeout={2};Pooling=false;Application Name=Agility Datamart Loader Setup", server.ConnectionStringValueEncode(), userinfo, ConnectTimeout);
		}

		/// <summary>
		/// Doubling ] lets a name sit inside [ ] in generated SQL, e.g. a]b becomes [a]]b].
		/// </summary>
		private static string EscapeName(string name) {
			return name == null ? null : name.Replace("]", "]]");
		}

		/// <summary>
		/// The connection is returned already open; the caller must dispose it.
		/// </summary>
		public static IDisposable GetConnection(string server, string user, string password) {
			var cn = new SqlConnection(ConnectionString(server, user, password));
			cn.Open();
			
			return cn;
		}

		public static string UseMasterDatabase(object cnobj) {
			return UseDatabase("master", cnobj);
		}

		/// <summary>
		/// Returns the previous database name so the caller can switch back later, as
		/// GetPermissions does.
		/// </summary>
		public static string UseDatabase(string database, object cnobj) {
			var cn = (SqlConnection) cnobj;
			var origdb = cn.Database;
			cn.ChangeDatabase(database);
			return origdb;
		}

		public static void ExecuteSql(string sql, object cn) {
			ExecuteSql(sql, null, cn);
		}

		/// <summary>
		/// Passing a string as the second argument selects this overload rather than the params
		/// one.
		/// </summary>
		public static void ExecuteSql(string sql, string database, object cnobj) {
			var cn = (SqlConnection) cnobj;
			using(var cmd = new SqlCommand(sql, cn)) {
				cmd.CommandTimeout = TimeoutSeconds;
				var dbname = cn.Database;
				try {
					if (database != null) {
						cn.ChangeDatabase(database);
					}
					cmd.ExecuteNonQuery();
				} catch (SqlException e) {
					// Errors of severity 10 or less are informational messages and are dropped,
					// unless the exception holds more than one error.
					if (e.Class >= 11 || e.Errors.Count > 1) {
						throw new ApplicationException(sql, e);
					}
				} finally {
					// The original database is restored even after a failure, but only while the
					// connection is still open, since ChangeDatabase needs an open connection.
					if (cn.State == ConnectionState.Open && dbname != cn.Database) {
						cn.ChangeDatabase(dbname);
					}
				}
			}
		}

		public static void ExecuteSql(string sql, object cn, params object[] args) {
			using(var cmd = new SqlCommand(sql, (SqlConnection) cn)) {
				for (var i = 0; i < args.Length; i++) {
					cmd.Parameters.AddWithValue("@"+(i+1), args[i]);
				}
				cmd.CommandTimeout = TimeoutSeconds;
				try {
					cmd.ExecuteNonQuery();
				} catch (SqlException e) {
					if (e.Class >= 11 || e.Errors.Count > 1) {
						throw new ApplicationException(sql, e);
					}
				}
			}
		}

		/// <summary>
		/// Returns null when the query yields no rows or when a low-severity error is swallowed.
		/// </summary>
		public static object ScalarSql(string sql, object cn) {
			object result = null;
			using(var cmd = new SqlCommand(sql, (SqlConnection) cn)) {
				cmd.CommandTimeout = TimeoutSeconds;
				try {
					result = cmd.ExecuteScalar();
				} catch (SqlException e) {
					if (e.Class >= 11 || e.Errors.Count > 1) {
						throw new ApplicationException(sql, e);
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Columns are added from the result schema, and a swallowed error can leave the table
		/// empty or only partly filled.
		/// </summary>
		public static DataTable SelectSql(string sql, object cn) {
			using(var cmd = new SqlCommand(sql, (SqlConnection) cn))
			using(var da = new SqlDataAdapter(cmd)) {
				cmd.CommandTimeout = TimeoutSeconds;
				da.MissingSchemaAction = MissingSchemaAction.Add;
				var dt = new DataTable();
				try {
					da.Fill(dt);
				} catch (SqlException e) {
					if (e.Class >= 11 || e.Errors.Count > 1) {
						throw new ApplicationException(sql, e);
					}
				}
				return dt;
			}
		}

		public static void ShakeDatabase(string database, object cn) {
			var dboffline = string.Format("ALTER DATABASE [{0}] SET OFFLINE WITH ROLLBACK IMMEDIATE", EscapeName(database));

			// When an rdsadmin database exists and holds the rds_set_database_online procedure,
			// that procedure brings the database online; in every other case plain ALTER DATABASE
			// SET ONLINE is used.
			const string poke = "IF (EXISTS (SELECT name FROM master.dbo.sysdatabases WHERE name = 'rdsadmin')) BEGIN IF EXISTS(SELECT * FROM rdsadmin.sys.objects WHERE name = N'rds_set_database_online' AND type IN(N'P', N'PC')) BEGIN EXEC rdsadmin.dbo.rds_set_database_online [{0}] END ELSE BEGIN ALTER DATABASE [{0}] SET ONLINE END END ELSE BEGIN ALTER DATABASE [{0}] SET ONLINE END";
			var dbonline = string.Format(poke, EscapeName(database));

			// Both statements run against master, since a database cannot be taken offline while
			// the connection is using it. The connection is left on master afterwards. A failure
			// to take the database offline is swallowed; a failure to bring it back online is passed on.
			try {
				UseMasterDatabase(cn);
				ExecuteSql(dboffline, cn);
			} catch { return; }
			ExecuteSql(dbonline, cn);
		}

		public static void TakeExclusiveUse(string database, object cn) {
			// ROLLBACK IMMEDIATE rolls back open transactions in other sessions and disconnects
			// them, so that this connection can become the only user.
			var sql = string.Format("ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE", EscapeName(database));
			ExecuteSql(sql, cn);
		}

		public static void ReleaseExclusiveUse(string database, object cn) {
			var sql = string.Format("ALTER DATABASE [{0}] SET MULTI_USER", EscapeName(database));
			ExecuteSql(sql, cn);
		}

		public static string[] GetDatabaseNames(object cn) {
			var list = new List<string>();
			using(var cm = new SqlCommand("select name from master.dbo.sysdatabases", (SqlConnection) cn)) {
				using(var rd = cm.ExecuteReader(CommandBehavior.SingleResult)) {
					var nameidx = rd.GetOrdinal("name");
					while(rd.Read()) {
						list.Add(rd.GetString(nameidx));
					}
				}
			}
			// Removes system databases regardless of case, and Except also removes duplicate
			// names.
			return list.Except(SystemDatabases, StringComparer.OrdinalIgnoreCase).ToArray();
		}

		/// <summary>
		/// Opens a connection and closes it right away. Any failure gives false, unless throwOnFail
		/// is set, in which case the original exception is rethrown.
		/// </summary>
		public static bool TestConnection(string server, string user, string password, bool throwOnFail) {
			try {
				using(GetConnection(server, user, password)) {
					return true;
				}
			} catch {
				if (throwOnFail) {
					throw;
				}
				return false;
			}
		}

		public class DatabaseProductVersion {
			public string Product { get; set; }
			public Version Version { get; set; }
		}

		public static DatabaseProductVersion GetDatabaseProductVersion(string database, object cn) {
			// The three-part name makes the query independent of the connection's current
			// database. The OBJECT_ID check returns one row of nulls when SystemConfig is missing,
			// instead of raising an error.
			var sql = string.Format(@"if (OBJECT_ID(@objectname) is not null) begin
					select
						Product=(select Value from [{0}].dbo.SystemConfig where Name='Product'),
						Version=(select Value from [{0}].dbo.SystemConfig where Name='Version')
				end else begin
					select Product=null, Version=null
				end", EscapeName(database));

			var result = new DatabaseProductVersion();
			using(var cm = new SqlCommand(sql, (SqlConnection) cn)) {
				// The same escaped, bracketed name is passed as a parameter so that OBJECT_ID
				// resolves exactly the table the query reads.
				cm.Parameters.AddWithValue("@objectname", "[" + EscapeName(database) + "].dbo.SystemConfig");
				using(var rd = cm.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SingleRow)) {
	                rd.Read();
	                result.Product = GetString(rd["Product"]);
	                result.Version = GetVersion(rd["Version"]);
	            }
			}
        return result;
		}

	    private static string GetString(object value) { return value == null || value is DBNull ? null : value.ToString(); }
	    /// <summary>
	    /// A missing value gives Version 0.0; text that is not a version string makes the Version
	    /// constructor throw.
	    /// </summary>
	    private static Version GetVersion(object value) { return value == null || value is DBNull ? new Version() : new Version(value.ToString()); }

	    public static bool IsSystem(string database) {
			// BinarySearch needs SystemDatabases sorted, so any new entry must keep it in
			// alphabetical order.
			return Array.BinarySearch(SystemDatabases, database, CaseInsensitiveComparer.Default)>=0;
		}

		private static readonly string[] SystemDatabases = new[]{
			"master", "model", "msdb", "tempdb",
		};

		public static IDictionary<string, object> GetServerInfo(object cn) {
			var result = new Dictionary<string, object>();
			
			// order matters. xp_msver is SQL version info, not agility version, for agility svr version field, must run later to supersede.
			try {
				using(var cm = new SqlCommand("exec master..xp_msver", (SqlConnection) cn))
				using(var rd = cm.ExecuteReader(CommandBehavior.SingleResult)) {
					var nameidx = rd.GetOrdinal("Name");
					var valueidx = rd.GetOrdinal("Character_Value");
					while(rd.Read()) {
						if (!rd.IsDBNull(valueidx)) {
							// Rows with a null Character_Value are skipped, so their names are
							// absent from the result.
							result[rd.GetString(nameidx)] = rd.GetString(valueidx);
						}
					}
				}
			} catch (SqlException) { }

			try {
				using(var cm = new SqlCommand("select [Version]=@@VERSION,[ProductVersion]=SERVERPROPERTY('ProductVersion'),[ProductLevel]=SERVERPROPERTY('ProductLevel'),[Edition]=SERVERPROPERTY('Edition'),[Collation]=SERVERPROPERTY('Collation'),[IsIntegratedSecurityOnly]=SERVERPROPERTY('IsIntegratedSecurityOnly'),[IsFulltextInstalled]=FULLTEXTSERVICEPROPERTY('IsFulltextInstalled')", (SqlConnection) cn))
				using(var rd = cm.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SingleRow)) {
					rd.Read();
					for (var i = 0; i < rd.FieldCount; i++) {
						if (!rd.IsDBNull(i)) {
							// Keys equal to the column names overwrite any entry of the same name
							// from xp_msver; the values keep their SQL types and are not converted
							// to strings.
							result[rd.GetName(i)] = rd.GetValue(i);
						}
					}
				}
			} catch (SqlException) { }

			return result;
		}

		public interface ServerInfo {
			string Version { get; }
		}

		public class Permissions {
			public readonly bool CanCreateDatabase;
			public readonly bool CanAlterDatabase;
			public readonly bool CanAlterOfflineDatabase;
			public readonly bool CanAddLogin;
			public readonly bool CanGrantAccess;
			public readonly bool CanAddRoleMember;
			public readonly bool CanExecuteDDL;

			/// <summary>
			/// The last argument is the offline-alter flag, even though that field is declared
			/// third.
			/// </summary>
			internal Permissions(bool createdb, bool alterdb, bool addlogin, bool grant, bool addrolemember, bool execddl, bool alteroffdb) {
				CanCreateDatabase = createdb;
				CanAlterDatabase = alterdb;
				CanAlterOfflineDatabase = alteroffdb;
				CanAddLogin = addlogin;
				CanGrantAccess = grant;
				CanAddRoleMember = addrolemember;
				CanExecuteDDL = execddl;
			}
		}

		/// <summary>
		/// Without a database only server-level checks run. With a database, the connection
		/// switches to it, because IS_MEMBER and the schema check apply to the current database.
		/// </summary>
		public static Permissions GetPermissions(string database, object cn) {
			var origDb = (string) null;
			try {
				var sql =
					@"select
					[CanCreateDatabase] = IS_SRVROLEMEMBER('sysadmin') | IS_SRVROLEMEMBER('dbcreator') | HAS_PERMS_BY_NAME(null, null, 'CREATE ANY DATABASE'),
					[CanAlterDatabase] = IS_SRVROLEMEMBER('sysadmin') | IS_SRVROLEMEMBER('dbcreator') | HAS_PERMS_BY_NAME(null, null, 'CREATE ANY DATABASE'),
					[CanAlterOfflineDatabase] = IS_SRVROLEMEMBER('sysadmin') | HAS_PERMS_BY_NAME(null, null, 'ALTER ANY DATABASE'),
					[CanAddLogin] = IS_SRVROLEMEMBER('sysadmin') | IS_SRVROLEMEMBER('securityadmin') | HAS_PERMS_BY_NAME(null, null, 'ALTER ANY LOGIN'),
					[CanGrantAccess] = IS_SRVROLEMEMBER('sysadmin') | HAS_PERMS_BY_NAME(null, null, 'ALTER ANY LOGIN'),
					[CanAddRoleMember] = IS_SRVROLEMEMBER('sysadmin') | HAS_PERMS_BY_NAME(null, null, 'ALTER ANY LOGIN'),
					[CanExecuteDDL] = IS_SRVROLEMEMBER('sysadmin') | HAS_PERMS_BY_NAME(null, null, 'CREATE ANY DATABASE')";

				if (database != null) {
					sql =
						@"select
						[CanCreateDatabase] = IS_SRVROLEMEMBER('sysadmin') | IS_SRVROLEMEMBER('dbcreator') | HAS_PERMS_BY_NAME(null, null, 'CREATE ANY DATABASE'),
						[CanAlterDatabase] = IS_SRVROLEMEMBER('sysadmin') | IS_SRVROLEMEMBER('dbcreator') | IS_MEMBER('db_owner'),
						[CanAlterOfflineDatabase] = IS_SRVROLEMEMBER('sysadmin') | HAS_PERMS_BY_NAME(null, null, 'ALTER ANY DATABASE'),
						[CanAddLogin] = IS_SRVROLEMEMBER('sysadmin') | IS_SRVROLEMEMBER('securityadmin') | HAS_PERMS_BY_NAME(null, null, 'ALTER ANY LOGIN'),
						[CanGrantAccess] = IS_SRVROLEMEMBER('sysadmin') | IS_MEMBER('db_owner') | IS_MEMBER('db_accessadmin') | HAS_PERMS_BY_NAME(null, null, 'ALTER ANY LOGIN'),
						[CanAddRoleMember] = IS_SRVROLEMEMBER('sysadmin') | IS_MEMBER('db_owner') | HAS_PERMS_BY_NAME(null, null, 'ALTER ANY LOGIN'),
						[CanExecuteDDL] = IS_SRVROLEMEMBER('sysadmin') | IS_MEMBER('db_owner') | IS_MEMBER('db_ddladmin') | HAS_PERMS_BY_NAME('dbo', 'SCHEMA', 'ALTER')";
					// Set only after a successful switch, so the finally block restores only a
					// change that actually happened.
					origDb = UseDatabase(database, cn);
				}

				using(var cm = new SqlCommand(sql, (SqlConnection) cn))
				using(var rd = cm.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SingleRow)) {
					rd.Read();
					// Each column counts as granted only when it holds int 1; a 0 or a DBNull
					// counts as not granted.
					return new Permissions(
						rd["CanCreateDatabase"].Equals(1),
						rd["CanAlterDatabase"].Equals(1),
						rd["CanAddLogin"].Equals(1),
						rd["CanGrantAccess"].Equals(1),
						rd["CanAddRoleMember"].Equals(1),
						rd["CanExecuteDDL"].Equals(1),
						rd["CanAlterOfflineDatabase"].Equals(1)
					);
				}
			} catch (SqlException) {
				// Any SQL failure, including a failure to switch database, reports every
				// permission as missing.
				return new Permissions(false, false, false, false, false, false, false);
			} finally {
				if (origDb != null) {
					UseDatabase(origDb, cn);
				}
			}
		}

		/// <summary>
		/// Opens its own connection, which CloseConnection closes when the reader is disposed. If
		/// no "login mode" row is returned, the result is false.
		/// </summary>
		public static bool IsSqlServerMixedMode(string server, string user, string password) {
			var loginmode = "";
			using(var cmd = new SqlCommand("EXEC xp_loginconfig 'login mode'", (SqlConnection) GetConnection(server, user, password)))
			using(var rd = cmd.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SingleRow | CommandBehavior.CloseConnection)) {
				while(rd.Read()) {
					if (rd.GetString(rd.GetOrdinal("name")) == "login mode") {
						loginmode = rd.GetString(rd.GetOrdinal("config_value"));
					}
				}
			}
			return loginmode.ToLower(CultureInfo.InvariantCulture) == "mixed";
		}

		/// <summary>
		/// Matches a line holding only GO, in any case and with surrounding spaces or tabs,
		/// together with its line break. For example, "A\nGO\nB" splits into "A\n" and "B", and a
		/// trailing GO leaves a final empty string.
		/// </summary>
		private static readonly Regex _rxGo = new Regex(@"^[ \t]*GO[ \t]*\r?$\n?", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
		public static string[] SplitSqlBatches(string sql) {
			return _rxGo.Split(sql);
		}

		/// <summary>
		/// The two queries run one after the other on the same connection; each reader is closed
		/// before the next command runs. Index entries get the type INDEX.
		/// </summary>
		public static Descriptor[] GetObjectNames(object cn) {
			var list = new ArrayList();
			using(var cm = new SqlCommand(_getobjectnamessql, (SqlConnection) cn))
			using (var rd = cm.ExecuteReader())
			{
				while (rd.Read())
					list.Add(new Descriptor((string)rd[0], (string)rd[1],(string)rd[2]));
				rd.Close();
			}
			using (var cm = new SqlCommand(_getindexnamessql, (SqlConnection)cn))
			using (var rd = cm.ExecuteReader())
			{
				while (rd.Read())
					list.Add(new Descriptor("INDEX", (string)rd[0] , (string)rd[1]));
				rd.Close();
			}

			return (Descriptor[])list.ToArray(typeof(Descriptor));
		}
		/// <summary>
		/// Excludes objects that are shipped with SQL Server, as well as objects whose parent is
		/// shipped with it. Every xtype in the filter has a CASE branch, so Type is never null.
		/// </summary>
		private static readonly string _getobjectnamessql =
			@"
			SELECT
				Type = CASE xtype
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
				SchemaName =SCHEMA_NAME(uid)
			FROM sysobjects
			WHERE xtype IN ('U','PK','UQ','F','C','D','V','FN','IF','TF','P','TR')
			AND ObjectProperty(id, N'IsMSShipped')=0 AND (parent_obj=0 OR ObjectProperty(parent_obj, N'IsMSShipped')=0)";
		/// <summary>
		/// Indexes named like a PK or UQ constraint are skipped, because those already appear as
		/// PRIMARY or UNIQUE entries.
		/// </summary>
		private static readonly string _getindexnamessql =
			@"
			SELECT IndexName = i.name, SchemaName=SCHEMA_NAME(o.uid)
			FROM sysindexes i
			JOIN sysobjects o ON o.id=i.id
			WHERE
				OBJECTPROPERTY(i.id, 'IsMSShipped') = 0
				AND INDEXPROPERTY(i.id,i.name,'IsHypothetical') = 0
				AND INDEXPROPERTY(i.id,i.name,'IsStatistics') = 0
				AND i.name IS NOT NULL
				AND i.name NOT IN (select name from sysobjects where xtype IN ('PK','UQ'))";

		public class Descriptor {
			public readonly string Type;
			public readonly string Name;
			public readonly string SchemaName;

			public Descriptor(string type, string name, string schemaName) {
				Type = type;
				Name = name;
				SchemaName = schemaName;
			}

			/// <summary>
			/// The parts are hashed ignoring case, as Equals compares them, so descriptors that
			/// differ only in case are equal and hash alike.
			/// </summary>
			public override int GetHashCode() {
				var result = 0;
				if (Type!=null) {
					result += StringComparer.CurrentCultureIgnoreCase.GetHashCode(Type);
				}
				if (Name!=null) {
					result += StringComparer.CurrentCultureIgnoreCase.GetHashCode(Name);
				}
				if (SchemaName!=null) {
					result += StringComparer.CurrentCultureIgnoreCase.GetHashCode(SchemaName);
				}
				return result;
			}

			/// <summary>
			/// Compares all three parts ignoring case, using the current culture; an object that is
			/// not a Descriptor falls back to reference equality.
			/// </summary>
			public override bool Equals(object obj) {
				var descriptor = obj as Descriptor;
				if (descriptor==null) {
					return base.Equals(obj);
				}
				return string.Compare(Type, descriptor.Type, true)==0
					&& string.Compare(Name, descriptor.Name, true)==0
					&& string.Compare(SchemaName, descriptor.SchemaName, true)==0;
			}

			/// <summary>
			/// For example, a table Orders in schema dbo gives "TABLE dbo.Orders".
			/// </summary>
			public override string ToString() {
				return Type + " " + SchemaName + "." + Name;
			}
		}
	}
}
