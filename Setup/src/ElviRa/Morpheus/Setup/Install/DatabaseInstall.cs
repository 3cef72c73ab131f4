/*
 * Provides SQL Server install and uninstall steps built on an Execute, Commit and Rollback
 * protocol, plus a step that edits XML files. Ordinary SQL steps run in Execute and may undo
 * themselves in Rollback. DestructiveSql and DropLogin hold their statements until Commit, so
 * nothing irreversible runs before the installation is accepted. Sequence classes group steps, and
 * the SystemConfig subclasses turn name/value pairs into upserts on dbo.SystemConfig. Uninstall
 * steps report errors as warnings so later steps still run, and the database steps share one
 * connection object, switching its current database with Database.UseDatabase when given a name.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using ElviRa.Morpheus.Setup.Configuration;
using ElviRa.Morpheus.Setup.Progress;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Install
{
    /// <summary>
    /// Steps required to remove a secure user from a DB.
    /// </summary>
    public class RemoveSecureUser : InstallSequence
    {
        /// <summary>
        /// Three steps: drop the user from db_owner, revoke its database access, then drop the
        /// server login. The first two are guarded by USER_ID, so a user that does not exist is
        /// skipped. All three are deferred to Commit.
        /// </summary>
        public RemoveSecureUser(string secureUser, string database, object cn) : base("Delete secure user " + secureUser)
        {
            // Escaped once here; DropLogin formats the escaped value into its own SQL without
            // escaping again.
            string su = secureUser.EscapeSql();
            // remove user from db_owner role
            string sql = string.Format(@"if USER_ID('{0}') is not null EXEC sp_droprolemember 'db_owner', '{0}'", su);
            Add(new DestructiveSql(sql, cn, database));
            // drop from database
            string ss = string.Format(@"if USER_ID('{0}') is not null EXEC sp_revokedbaccess '{0}'", su);
            Add(new DestructiveSql(ss, cn, database));
            // drop from server
            Add(new DropLogin(su, cn, database));
        }
    }

    /// <summary>
    /// Step that removes a login.
    /// </summary>
    public class DropLogin : InstallStep
    {
        readonly string _sql;
        readonly object _cn;
        readonly string _database;

        public DropLogin(string login, object cn, string database)
        {
            // The sys.syslogins guard makes dropping a login that does not exist a no-op.
            _sql = String.Format("if exists (select * from sys.syslogins where name='{0}') EXEC sp_droplogin '{0}'", login);
            _cn = cn;
            _database = database;
        }
        /// <summary>
        /// One progress unit, matching the single StepForward in Commit.
        /// </summary>
        public override int StepCount { get { return 1; } }
        string FirstLineOf(string sql)
        {
            if (sql == null)
                return string.Empty;
            int endline = sql.IndexOfAny(new char[] { '\n', '\r' });
            if (endline < 0)
                return sql;

            return sql.Substring(0, endline);
        }
        /// <summary>
        /// Does nothing, so the login survives a rolled-back installation; it is dropped only in
        /// Commit.
        /// </summary>
        public override void Execute(ProgressMonitor monitor) { }
        public override void Commit(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message(FirstLineOf(_sql));

            // CanUseDatabase is checked first and already switches the connection to _database
            // when it succeeds; CanShakeDatabase is then read only if that worked. When either
            // fails, the connection is moved to master so the DROP runs from a database that
            // exists.
            if (CanUseDatabase && CanShakeDatabase)
            {
                Database.ShakeDatabase(_database, _cn);
            }
            else
            {
                // Fall back to the master database.
                monitor.Message(String.Format("Could not connect to {0}, using master", _database));
                Database.UseMasterDatabase(_cn);
            }
            Database.ExecuteSql(_sql, _cn);
        }

        /// <summary>
        /// Probes by really switching the connection, so reading this property changes the
        /// connection's current database on success. A null name, or any exception, gives false.
        /// </summary>
        public bool CanUseDatabase
        {
            get
            {
                var result = false;
                if (_database != null)
                {
                    try
                    {
                        Database.UseDatabase(_database, _cn);
                        result = true;
                    }
                    catch (Exception) { }
                }
                return result;
            }
        }

        /// <summary>
        /// Any failure to read the permissions counts as not having the permission that
        /// CanAlterOfflineDatabase reports.
        /// </summary>
        bool CanShakeDatabase
        {
            get
            {
                var result = false;
                if (_database != null)
                {
                    try
                    {
                        result = Database.GetPermissions(_database, _cn).CanAlterOfflineDatabase;
                    }
                    catch { }
                }
                return result;
            }
        }
        public override void Rollback(ProgressMonitor monitor) { }
        /// <summary>
        /// Overridden to do nothing, so the drop is reached only through Commit.
        /// </summary>
        public override void ExecuteTransacted(ProgressMonitor monitor) { }
    }

    public class SetDatabaseOptions : InstallSequence
    {
        /// <summary>
        /// First an ALTER DATABASE that sets the ANSI and arithmetic options, run without a
        /// database switch (null), then the recovery-mode step. The name is bracket-quoted with ']'
        /// doubled so it cannot close the brackets early.
        /// </summary>
        public SetDatabaseOptions(string database, object cn) : base("Set Database Options for " + database)
        {
            string sql = string.Format(@"ALTER DATABASE [{0}] SET ARITHABORT ON,CONCAT_NULL_YIELDS_NULL ON,QUOTED_IDENTIFIER ON,ANSI_NULLS ON,ANSI_PADDING ON,ANSI_WARNINGS ON,NUMERIC_ROUNDABORT OFF", InstallSql.EscapeIdentifier(database));
            Add(new InstallSql(sql, cn, null));
            Add(new SetDatabaseRecoveryMode(cn, database));
        }
    }

    public class SetSystemConfigTableValues : InstallSequence
    {
        /// <summary>
        /// Subclasses call AddConfigEntry from their constructors, and each call adds one
        /// InstallSql step with no undo SQL.
        /// </summary>
        protected SetSystemConfigTableValues(string description) : base("System Config: " + description) { }

        protected void AddConfigEntry(string database, object cn, string name, object value)
        {
            // Null becomes SQL null; anything else is ToString(), escaped and quoted. For example
            // Version 2.1 gives '2.1' and boolean true gives 'True'.
            string literal = value == null ? "null" : "'" + value.ToString().EscapeSql() + "'";
            // The first line is a SQL comment that FirstLineOf shows as the progress message. Its
            // copy of the literal has CR and LF turned into spaces so the comment cannot run onto,
            // and hide, the statements below it. An update followed by an insert when @@ROWCOUNT
            // is 0 makes the entry an upsert keyed on Name.
            string sql = string.Format(@"-- {0} = {2}
declare @name varchar(100),@val nvarchar(4000);select @name='{0}',@val={1}
update dbo.[SystemConfig] set [Value]=@val where [Name]=@name
if @@ROWCOUNT=0 insert dbo.[SystemConfig]([Name],[Value]) values (@name,@val)",
                name, literal, literal.Replace('\r', ' ').Replace('\n', ' '));
            Add(new InstallSql(sql, cn, database));
        }
    }

    public class SaveDatabaseVersionInfo : SetSystemConfigTableValues
    {
        public SaveDatabaseVersionInfo(string database, object cn, Version version, string product) : base("Database Version Info")
        {
            AddConfigEntry(database, cn, "Version", version);
            AddConfigEntry(database, cn, "Product", product);
        }
    }

    public class SaveDatamartDatabaseInfo : SetSystemConfigTableValues
    {
        public SaveDatamartDatabaseInfo(string database, object cn, string databaseServer, string databaseName)
            : base("Datamart Database Info")
        {
            AddConfigEntry(database, cn, "DatamartServer", databaseServer);
            AddConfigEntry(database, cn, "DatamartDatabase", databaseName);
        }
    }

    public class SaveSchemaTags : SetSystemConfigTableValues
    {
        /// <summary>
        /// Each tag becomes a row named _Schema_&lt;tag&gt; with a null value; for example tag
        /// "Core" gives "_Schema_Core". Any element that is not a string makes the foreach cast
        /// throw.
        /// </summary>
        public SaveSchemaTags(string database, object cn, ICollection tags)
            : base("Schema Tags")
        {
            // Always write out all the schema tags
            foreach (string tag in tags)
                AddConfigEntry(database, cn, string.Format("_Schema_{0}", tag), null);
        }
    }

    public class SaveSmtpInfo : SetSystemConfigTableValues
    {
        public SaveSmtpInfo(string database, object cn, string fromAddress, string smtpHostName) : base("SMTP Info")
        {
            // A sender address also writes SmtpEnabled; null arguments leave any existing rows
            // untouched.
            if (fromAddress != null)
            {
                AddConfigEntry(database, cn, "SmtpFromAddress", fromAddress);
                AddConfigEntry(database, cn, "SmtpEnabled", "true");
            }
            if (smtpHostName != null)
                AddConfigEntry(database, cn, "SmtpHostName", smtpHostName);
        }
    }

    public class SaveServerInfo : SetSystemConfigTableValues
    {
        public SaveServerInfo (string database, object cn, string serverBaseUrl) : base("Server Info")
        {
            // A null URL writes nothing, so an earlier value stays.
            if (serverBaseUrl != null)
                AddConfigEntry(database, cn, "ServerBaseUrl", serverBaseUrl);
        }
    }

    public class SaveInnovationsInfo : SetSystemConfigTableValues
    {
        public SaveInnovationsInfo(string database, object cn, string url, string secret) : base("Innovations Info") {
            if (url != null)
            {
                // Enabled is stored as 'True' for a non-empty URL and 'False' for an empty one, so
                // passing "" records Enabled False together with an empty Url.
                AddConfigEntry(database, cn, "Innovations.Enabled", url.Length > 0);
                AddConfigEntry(database, cn, "Innovations.Url", url);
            }

            if (secret != null)
                AddConfigEntry(database, cn, "Innovations.Secret", secret);
        }
    }

    /// <summary>
    /// Step that begins a serializable database transaction, committed or rolled back with the installation.
    /// </summary>
    public class StartTransaction : InstallStep
    {
        protected object _cn;
        string _database;
        public StartTransaction(string database, object cn)
        {
            _cn = cn;
            _database = database;
        }
        /// <summary>
        /// Opens a serializable transaction on the shared connection, so later steps that use the
        /// same connection run inside it until this step commits or rolls back.
        /// </summary>
        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message("Start Database Transaction");
            if (_database != null)
            {
                Database.UseDatabase(_database, _cn);
            }
            Database.ExecuteSql("SET TRANSACTION ISOLATION LEVEL SERIALIZABLE;" +
                "BEGIN TRANSACTION", _cn);
        }
        public override void Commit(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message("Commit Database Transaction");
            // The @@TRANCOUNT guard makes Commit do nothing when no transaction is open any more,
            // for example after a failing batch ended it.
            Database.ExecuteSql("IF @@TRANCOUNT > 0 COMMIT TRANSACTION", _cn);
        }

        public override void Rollback(ProgressMonitor monitor)
        {
            monitor.StepBackward();
            monitor.Message("Rollback Database Transaction");
            //ignore exceptions
            try { Database.ExecuteSql("IF @@TRANCOUNT > 0 ROLLBACK TRANSACTION", _cn); }
            catch { }
        }

    }

    public class DestructiveSql : InstallStep
    {
        string _sql;
        object _cn;
        string _database;
        /// <summary>
        /// Execute and Rollback are empty; the statement runs only in Commit and is never undone.
        /// </summary>
        public DestructiveSql(string sql, object cn, string database)
        {
            _sql = sql;
            _cn = cn;
            _database = database;
        }
        public override int StepCount { get { return 1; } }
        /// <summary>
        /// Returns the text before the first CR or LF, so "-- A = 'x'\ndeclare ..." gives "-- A =
        /// 'x'"; null gives an empty string and single-line SQL comes back whole.
        /// </summary>
        string FirstLineOf(string sql)
        {
            if (sql == null)
                return string.Empty;
            int endline = sql.IndexOfAny(new char[] { '\n', '\r' });
            if (endline < 0)
                return sql;

            return sql.Substring(0, endline);
        }
        public override void Execute(ProgressMonitor monitor) { }
        public override void Commit(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message(FirstLineOf(_sql));

            if (_database != null)
            {
                Database.UseDatabase(_database, _cn);
            }
            Database.ExecuteSql(_sql, _cn);
        }
        public override void Rollback(ProgressMonitor monitor) { }
    }

    /// <summary>
    /// Runs its SQL in Execute. The optional undo SQL runs in Rollback only when Execute finished,
    /// so a statement that failed is not undone; Commit just advances progress.
    /// </summary>
    public class InstallSql : InstallStep
    {
        protected string _sql;
        protected string _unsql;
        protected object _cn;
        protected string _database;
        protected bool _succeeded;

        public InstallSql(string sql, object cn, string database) : this(sql, null, cn, database) { }
        public InstallSql(string sql, string unsql, object cn, string database)
        { _sql = sql; _unsql = unsql; _cn = cn; _database = database; }

        /// <summary>
        /// For subclasses that build _sql themselves; _unsql and _database stay null.
        /// </summary>
        protected InstallSql(object cn) { _cn = cn; }

        internal static string EscapeIdentifier(string name)
        {
            // Doubles each ']' for use inside brackets, for example a]b becomes a]]b, quoted as
            // [a]]b]; null passes through.
            return name == null ? null : name.Replace("]", "]]");
        }

        protected string FirstLineOf(string sql)
        {
            if (sql == null)
                return string.Empty;
            int endline = sql.IndexOfAny(new char[] { '\n', '\r' });
            if (endline < 0)
                return sql;

            return sql.Substring(0, endline);
        }
        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message(FirstLineOf(_sql));
            if (_database != null)
            {
                Database.UseDatabase(_database, _cn);
            }
            Database.ExecuteSql(_sql, _cn);
            // Set after the statement returns, so a throwing statement leaves it false.
            _succeeded = true;
        }

        public override void Commit(ProgressMonitor monitor)
        {
            monitor.StepForward();
        }

        public override void Rollback(ProgressMonitor monitor)
        {
            monitor.StepBackward();
            if (_unsql != null)
                monitor.Message(FirstLineOf(_unsql));
            // Errors from the undo are swallowed so Rollback itself never throws.
            try
            {
                if (_unsql != null && _succeeded)
                {
                    if (_database != null)
                        Database.UseDatabase(_database, _cn);
                    Database.ExecuteSql(_unsql, _cn);
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// Switches the database to bulk-logged recovery, and treats failure as a warning rather than
    /// an error.
    /// </summary>
    class SetDatabaseRecoveryMode : InstallSql
    {
        public SetDatabaseRecoveryMode(object cn, string database) : base(cn)
        {
            // NO_WAIT makes the ALTER fail at once instead of waiting when it cannot complete
            // immediately.
            _sql = string.Format("ALTER DATABASE [{0}] SET RECOVERY BULK_LOGGED WITH NO_WAIT", EscapeIdentifier(database));
        }

        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message(FirstLineOf(_sql));
            if (_database != null)
            {
                Database.UseDatabase(_database, _cn);
            }
            try
            {
                Database.ExecuteSql(_sql, _cn);
                _succeeded = true;
            }
            catch (Exception ex) {
                monitor.Message(
                    "Failed to set Database Recovery Mode. Setup can continue, but you may experience problems when loading the database.",
                    ProgressMonitor.Severity.Warning, ex);
                // Left false on failure; with no undo SQL, Rollback does nothing in either case.
                _succeeded = false;
            }
        }

    }

    /// <summary>
    /// Class that manages the hooking and unhooking of an info message event handler on SQL connections.
    /// </summary>
    public class SqlMessageHook : IDisposable
    {
        ProgressMonitor _monitor;
        SqlConnection _cn;
        SqlInfoMessageEventHandler _handler;

        /// <summary>
        /// Only a SqlConnection is hooked; for any other object _handler stays null, so Unhook and
        /// Dispose do nothing. While hooked, server info messages such as PRINT output are indented
        /// under the current step.
        /// </summary>
        public SqlMessageHook(ProgressMonitor monitor, object cn)
        {
            _monitor = monitor;
            _cn = cn as SqlConnection;
            if (_cn != null)
            {
                _monitor.Indent();
                _cn.InfoMessage += _handler = new SqlInfoMessageEventHandler(HandleInfoMessage);
            }
        }

        void HandleInfoMessage(object sender, SqlInfoMessageEventArgs e)
        {
            _monitor.Message(e.Message);
        }

        public void Unhook()
        {
            if (_handler != null)
            {
                // Clearing _handler makes a second Unhook, or Dispose after Unhook, a no-op and
                // keeps Indent and Outdent paired.
                _cn.InfoMessage -= _handler;
                _handler = null;
                _monitor.Outdent();
            }
        }

        // automatically unhooks event handler when out of scope
        // enables use of a 'using' block for lifetime management
        public void Dispose() { Unhook(); }
    }

    public class UninstallDatabase : UninstallStep
    {
        readonly InstallStep _drop;
        public UninstallDatabase(string database, object cn) 
        {
            // Uses msdb's rds_drop_database procedure when one exists and a plain DROP DATABASE
            // otherwise. The step runs from master because a database cannot be dropped while the
            // connection is using it.
            string sql = string.Format(@"IF EXISTS(SELECT * FROM msdb.sys.objects WHERE name = N'rds_drop_database' AND type IN (N'P',N'PC')) BEGIN EXECUTE msdb.dbo.rds_drop_database [{0}] END ELSE BEGIN DROP DATABASE [{0}] END", InstallSql.EscapeIdentifier(database));
            _drop = new InstallSql(sql, cn, "master");
        }
        public override void Execute(ProgressMonitor monitor)
        {
            // UninstallStep.ExecuteTransacted wraps this call, so a failed drop is reported as a
            // warning and does not stop the uninstall.
            _drop.ExecuteTransacted(monitor);
        }
    }

    /// <summary>
    /// A sequence of uninstallation steps, all of which are performed regardless of errors encountered.
    /// </summary>
    public class UninstallSequence : UninstallStep
    {
        IList _steps = new ArrayList();
        public void Add(InstallStep step)
        {
            _steps.Add(step);
        }
        InstallStep Step(int i) { return (InstallStep)_steps[i]; }

        public virtual string Description { get { return "Multiple uninstallation steps"; } }

        /// <summary> Returns the sum of the number of steps of all steps executed within this sequence. </summary>
        public override int StepCount
        {
            get
            {
                int steps = 0;
                for (int i = 0; i < _steps.Count; i++)
                { steps += Step(i).StepCount; }
                return steps;
            }
        }
        /// <summary> Nothing wrong with a nested sequence, but we're not the beginning and end... didn't set a monitor's
        /// units, so nobody knows when we began or ended. </summary>
        /// <param name="monitor">Monitor that is notified on the progress of the executed step</param>
        public override void Execute(ProgressMonitor monitor)
        {
            monitor.Message(String.Format("Executing {0}", Description));
            monitor.Indent();
            MultipleException exceptions = null;
            for (int i = 0; i < _steps.Count; i++)
            {
                try
                {
                    // Each child runs in its own try, so one failure is reported and collected and
                    // the remaining steps still run.
                    Step(i).ExecuteTransacted(monitor);
                }
                catch (Exception e)
                {
                    monitor.Message("An error occurred during uninstall; uninstall will continue.", e);
                    if (exceptions == null)
                        exceptions = new MultipleException();
                    exceptions.Add(e);
                }
            }
            monitor.Outdent();
        }
    }

    /// <summary>
    /// A sequence of uninstallation steps with a user-supplied description, all of which are performed 
    /// regardless of errors encountered.
    /// </summary>
    public class DescribedUninstallSequence : UninstallSequence
    {
        string _description;

        public override string Description { get { return _description; } }

        /// <summary> Create an instance of a DescribedUninstallSequence. </summary>
        /// <param name="description"> Description of the uninstall sequence </param>
        public DescribedUninstallSequence(string description) { _description = description; }
    }

    /// <summary> An uninstallation step that allows errors but shows them as warnings.  A generic base class for 
    /// uninstallation steps, done to eliminate mundane code repetition. </summary>
    public abstract class UninstallStep : InstallStep
    {
        /// <summary>
        /// Commit and Rollback are sealed and empty, so subclasses put all their work in Execute.
        /// ExecuteTransacted reports any exception as a warning and never rethrows it.
        /// </summary>
        public override int StepCount { get { return 1; } }
        public sealed override void Commit(ProgressMonitor monitor) { }
        public sealed override void Rollback(ProgressMonitor monitor) { }
        public override void ExecuteTransacted(ProgressMonitor monitor)
        {
            try
            {
                Execute(monitor);
            }
            catch (Exception ex)
            {
                monitor.Message("An error occurred during execution; uninstallation will continue.",
                    ProgressMonitor.Severity.Warning, ex);
            }
        }
    }

    public class UpdateDatabaseStats : InstallSequence
    {
        public UpdateDatabaseStats(string database, object cn)
        {
            // Both statements are deferred to Commit. Full-scan column statistics are created
            // first, then sp_updatestats runs only when the login is a sysadmin.
            Add(new DestructiveSql("exec sp_createstats @fullscan='fullscan'", cn, database));
            Add(new DestructiveSql("if IS_SRVROLEMEMBER('sysadmin')=1 exec sp_updatestats", cn, database));
        }

        public override string Description { get { return "Update Statistics"; } }
    }

    public class UseDatabase : InstallStep
    {
        private object _cn;
        string _newdatabase;
        string _olddatabase;
        public UseDatabase(string database, object cn)
        {
            _cn = cn;
            _newdatabase = database;
        }
        /// <summary>
        /// Remembers the database that was current before the switch, as returned by
        /// Database.UseDatabase. With a null name nothing is switched and _olddatabase stays null,
        /// so Commit and Rollback switch nothing.
        /// </summary>
        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            if (_newdatabase != null)
            {
                monitor.Message("Switch to " + _newdatabase);
                _olddatabase = Database.UseDatabase(_newdatabase, _cn);
            }
        }
        public override void Commit(ProgressMonitor monitor)
        {
            monitor.StepForward();
            if (_olddatabase != null)
            {
                monitor.Message("Switch to " + _olddatabase);
                // Errors while switching back are swallowed.
                try { Database.UseDatabase(_olddatabase, _cn); }
                catch { }
            }
        }
        public override void Rollback(ProgressMonitor monitor)
        {
            monitor.StepForward();
            if (_olddatabase != null)
            {
                monitor.Message("Switch to " + _olddatabase);
                try { Database.UseDatabase(_olddatabase, _cn); }
                catch { }
            }
        }
    }

    /// <summary>
    /// Loads the file in Execute and applies each XPath-to-value pair in memory: a non-null value
    /// sets or creates the node, and null removes it. The file is written only in Commit, which is
    /// why Rollback only reports. Prefixes must be registered through WithNamespace before Execute,
    /// and both Add and WithNamespace throw on a duplicate key.
    /// </summary>
    public class ModifyXmlFile : InstallStep
    {
        readonly string _xmlfile;
        private IDictionary _xpathvalues;
        private XmlDocument _xmldoc;
        private XmlNamespaceManager _xmlnsMgr;
        private readonly System.Collections.Generic.IDictionary<string, string> _namespaces = new System.Collections.Generic.Dictionary<string, string>();

        public ModifyXmlFile(string xmlfile, IDictionary xpathvalues)
        {
            _xmlfile = xmlfile;
            _xpathvalues = xpathvalues;
        }

        public ModifyXmlFile(string xmlfile) : this(xmlfile, null) { }

        public ModifyXmlFile(string xmlfile, string xpath, string value)
            : this(xmlfile)
        {
            Add(xpath, value);
        }

        protected string Xmlfile { get { return _xmlfile; } }

        public void Add(string xpath, string value)
        {
            if (_xpathvalues == null)
                _xpathvalues = new ListDictionary();
            _xpathvalues.Add(xpath, value);
        }

        public ModifyXmlFile WithNamespace(string prefix, string uri)
        {
            _namespaces.Add(prefix, uri);
            return this; // support chaining
        }

        static private readonly Regex rxQualNode = new Regex(@"(.*)\[@(.*)=['""](.*)['""]\]");

        static XmlNode FindOrCreateNode(XmlNode context, string xpath, XmlNamespaceManager nsMgr)
        {
            Stack parents = new Stack();
            XmlNode result = context.SelectSingleNode(xpath, nsMgr);
            while (result == null)
            {
                // strip off last bit and try selecting node again
                int last = xpath.LastIndexOf('/');
                // No '/' is left, so the remaining text is created directly under the original
                // context.
                if (last == -1)
                {
                    // no hierarchy in remaining xpath. append to whatever context we remain with
                    parents.Push(xpath);
                    result = context;
                    break;
                }
                parents.Push(xpath.Substring(last + 1));
                xpath = xpath.Substring(0, last);
                result = context.SelectSingleNode(xpath, nsMgr);
            }
            // we may have found a node above (so result is non-null, parents empty, but xpath still has structure)
            while (parents.Count > 0)
            {
                string s = (string)parents.Pop();
                // A step starting with '@' becomes an attribute on the current node and is the
                // last step of the path.
                if (s[0] == '@')
                {
                    // create the attribute
                    XmlNode attribute = result.OwnerDocument.CreateAttribute(s.Substring(1));
                    result = result.Attributes.SetNamedItem(attribute);
                }
                else if (rxQualNode.IsMatch(s))
                {
                    Match m = rxQualNode.Match(s);
                    string name = m.Groups[1].ToString();
                    string an = m.Groups[2].ToString();
                    string av = m.Groups[3].ToString();
                    // create the node
                    XmlNode node = result.OwnerDocument.CreateElement(name);
                    result = result.AppendChild(node);
                    // create the attr/av attribute
                    XmlNode attr = result.OwnerDocument.CreateAttribute(an);
                    attr.Value = av;
                    result.Attributes.SetNamedItem(attr);
                    result = node;
                }
                else
                {
                    // create the element
                    XmlNode element = result.OwnerDocument.CreateElement(s);
                    result = result.AppendChild(element);
                }
            }
            return result; // never null
        }

        /// <summary>
        /// Removes the first match and returns it, or null if nothing matched. Attributes go
        /// through their owner element's collection because an attribute has no ParentNode.
        /// </summary>
        static XmlNode EliminateNode(XmlNode context, string xpath, XmlNamespaceManager nsMgr)
        {
            XmlNode result = context.SelectSingleNode(xpath, nsMgr);
            if (result != null)
            {
                if (result.NodeType == XmlNodeType.Attribute)
                {
                    XmlAttribute attr = (XmlAttribute)result;
                    result = attr.OwnerElement.Attributes.Remove(attr);
                }
                else
                {
                    result = result.ParentNode.RemoveChild(result);
                }
            }
            return result;
        }

        public override void Execute(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message(String.Format("Modify {0}", _xmlfile));
            if (_xpathvalues != null)
            {
                // The document is loaded only once, so a second Execute applies its pairs on top
                // of the earlier in-memory changes.
                if (_xmldoc == null)
                {
                    _xmldoc = new XmlDocument();
                    // Without a resolver, external DTDs and entities are not fetched while
                    // loading.
                    _xmldoc.XmlResolver = null;
                    _xmldoc.Load(_xmlfile);
                }
                // Rebuilt on each Execute from the prefixes registered so far.
                _xmlnsMgr = new XmlNamespaceManager(_xmldoc.NameTable);
                foreach (var kvp in _namespaces)
                {
                    _xmlnsMgr.AddNamespace(kvp.Key, kvp.Value);
                }
                foreach (DictionaryEntry de in _xpathvalues)
                {
                    if (de.Value != null)
                    {
                        // Values must be strings; the returned node, whether element or attribute,
                        // has its Value set.
                        FindOrCreateNode(_xmldoc, (string)de.Key, _xmlnsMgr).Value = (string)de.Value;
                    }
                    else
                    {
                        EliminateNode(_xmldoc, (string)de.Key, _xmlnsMgr);
                    }
                }
            }
        }
        public override void Commit(ProgressMonitor monitor)
        {
            monitor.StepForward();
            monitor.Message(String.Format("Save {0}", _xmlfile));
            // When there were no pairs, nothing was loaded and the file is not rewritten.
            if (_xmldoc != null)
            {
                // Need to remove read-only attribute if it's there
                File.SetAttributes(_xmlfile, FileAttributes.Normal);
                _xmldoc.Save(_xmlfile);
            }
        }
        public override void Rollback(ProgressMonitor monitor)
        {
            monitor.StepBackward();
            monitor.Message(String.Format("Discard changes to {0}", _xmlfile));
        }
    }

    /// <summary>
    /// Targets user.config inside the given directory. If the file does not exist, Execute first
    /// writes one with an empty appSettings root, so that XPaths under appSettings have a node to
    /// match. This file is created during Execute, not Commit.
    /// </summary>
    class FixupUserConfig : ModifyXmlFile
    {
        public FixupUserConfig(string webdir, IDictionary xpathvalues) : base(Path.Combine(webdir, "user.config"), xpathvalues) { }
        public override void Execute(ProgressMonitor monitor)
        {
            if (!FileSys.FileExists(Xmlfile))
            {
                // don't have a user.config, create places for the values we need to put into it
                var xe = new XElement("appSettings");
                var xd = new XDocument(xe);
                xd.Save(Xmlfile);
            }
            base.Execute(monitor);
        }
    }
}
