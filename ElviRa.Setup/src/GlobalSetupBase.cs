/*
 * Holds the setup's shared state as static properties that are mostly computed on first read and
 * cached in private fields. Values come from the current instance's registry key under the
 * uninstall key, from command-line switches, or from computed defaults, in an order that differs
 * per property. Assigning Instance clears the per-instance caches and raises InstanceChanged, so
 * dependent values are recomputed for the new instance. Changing database server or credentials
 * drops the shared Connection and everything read through it: the database list, server info and
 * permissions. GetProgressMonitor turns the install, upgrade or uninstall state into a progress
 * display.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;
using ElviRa.Setup.Wizard;
using ElviRa.Utility;
using IIS = ElviRa.Setup.Utility.IIS;
using Reg = ElviRa.Setup.Utility.Reg;

namespace ElviRa.Setup {
    /// <summary>Global resources for the setup.</summary>
    public class GlobalSetupBase : GlobalBase {
        /// <summary>
        /// These hide same-named members of GlobalBase, so references made through this class and
        /// its subclasses use these values.
        /// </summary>
        new protected static string DefaultWebAppName = "Agility";
        new protected static string AppKeyFileName = @"bin\ElviRa.Web.dll";

        // These get exposed via command line, and registry.
        #region Exposed state

        private static string _instance = null;
        /// <summary>
        /// The setter also sets WebSiteRootPath to null, which clears the cached WebSite too, so
        /// both are looked up again for the new instance.
        /// </summary>
        public static string Instance {
            get {
                return _instance;
            }
            set {
                SetInstance(value);

                // Just in case...
                WebSiteRootPath = null;
            }
        }
        /// <summary>
        /// DbServer, DbUser and DbName are reset through their setters, not their fields, so the
        /// DbServer and DbUser setters also call ClearConnection and the DbName setter drops cached
        /// permissions. NewAppVersion, WebSites and DbPassword are left as they are because nothing
        /// here reads them from the instance key.
        /// </summary>
        private static void SetInstance(string value) {
            _instance = value;

            _oldappversion = null;
            _webapp = null;
            _webdir = null;
            DbServer = null;
            DbUser = null;
            DbName = null;
            _useexisting = null;
            _deletedatabase = null;

            // Raised only after every cache is cleared, so handlers see values for the new
            // instance.
            if (InstanceChanged != null)
                InstanceChanged();
        }
        protected delegate void InstanceChangedHandler();
        protected static event InstanceChangedHandler InstanceChanged;

        /// <summary>
        /// For an instance named "x" this yields UninstallKey + "\x".
        /// </summary>
        public static string InstanceKey {
            get {
                return GetInstanceKeyOf(Instance);
            }
        }

        /// <summary>
        /// Counts every subkey, including "(Versions)", so the count can be one higher than
        /// InstalledInstances.Length.
        /// </summary>
        public static int InstalledInstanceCount {
            get {
                return Reg.Default.SubKeyCount(UninstallKey);
            }
        }

        /// <summary>
        /// Subkey names are instance names; the "(Versions)" entry is skipped because it is not an
        /// instance.
        /// </summary>
        public static string[] InstalledInstances {
            get {
                return Reg.Default.GetSubKeyNames(UninstallKey).Where(key => !IsSpecialKey(key)).ToArray();
            }
        }

        private static bool IsSpecialKey(string key) {
            return key == "(Versions)";
        }

        public static string AppKeyFile {
            get {
                return Path.Combine(WebSource, AppKeyFileName);
            }
        }

        private static Version _oldappversion = null;
        /// <summary>
        /// A missing "Version" value gives Version() (0.0), so an instance that is not installed
        /// compares lower than any real release. The cache is cleared by SetInstance.
        /// </summary>
        public static Version OldAppVersion {
            get {
                if (_oldappversion == null) {
                    var stringOldAppVersion = (string) Reg.Default.GetValue(InstanceKey, "Version");
                    if (stringOldAppVersion != null) {
                        _oldappversion = new Version(stringOldAppVersion);
                    }
                    if (_oldappversion == null) {
                        _oldappversion = new Version();
                    }
                }
                return _oldappversion;
            }
        }

        private static Version _newappversion = null;
        /// <summary>
        /// Read from the file version of AppKeyFile, which is Web\bin\ElviRa.Web.dll by default. It
        /// falls back to 0.0 when no version is found and is kept across instance changes.
        /// </summary>
        public static Version NewAppVersion {
            get {
                if (_newappversion == null) {
                    _newappversion = FileSys.GetFileVersion(AppKeyFile) ?? new Version();
                }
                return _newappversion;
            }
        }

        private static string _webapp = null;
        /// <summary>
        /// Precedence is the registry "WebApp" value, then DefaultWebAppName when there is no
        /// instance, then the text after the last '/' or '\' in Instance. For "localhost/Agility",
        /// LastIndexOfAny returns 9 and Substring(10) gives "Agility". With no separator, i is -1
        /// and the whole name is used.
        /// </summary>
        public static string WebApp {
            get {
                if (_webapp == null) {
                    _webapp = GetInstanceWebApp(Instance);
                    if (_webapp == null) {
                        // For backwards compatibility
                        if (Instance == null)
                            _webapp = DefaultWebAppName;
                        else {
                            int i = Instance.LastIndexOfAny(new char[] { '/', '\\' });
                            _webapp = Instance.Substring(i + 1);
                        }
                    }
                }
                return _webapp;
            }
            set {
                SetInstance(WebSite.Url + "/" + value);
                _webapp = value;
            }
        }

        private static IIS.WebSite[] _websites = null;
        /// <summary>
        /// Queried from IIS once for the whole run; an instance change does not refresh it.
        /// </summary>
        public static IIS.WebSite[] WebSites {
            get {
                if (_websites == null) {
                    _websites = IIS.GetWebSites();
                }
                return _websites;
            }
        }

        private static IIS.WebSite _website = null;
        /// <summary>
        /// For a root deployment a site object is built from Protocol, HostName, WebSiteRootPath
        /// and WebDir without asking IIS. Otherwise the first IIS site whose RootPath equals
        /// WebSiteRootPath (case-sensitive) is used. A failed lookup is not cached, so each later
        /// read searches again and throws again.
        /// </summary>
        public static IIS.WebSite WebSite {
            get {
                if (_website == null) {
                    if (RootDeployment) {
                        _website = new IIS.WebSite("", WebSiteRootPath, Protocol + "://" + HostName, WebDir);
                        return _website;
                    }

                    foreach (IIS.WebSite website in WebSites) {
                        if (website.RootPath == WebSiteRootPath) {
                            _website = website;
                            break;
                        }
                    }
                }

                if (_website == null) {
                    throw new ApplicationException("Website does not exist in IIS.");
                }

                return _website;
            }
        }

        private static bool _rootDeployment;
        /// <summary>
        /// Re-read from the command line on every access. The field only keeps the last value, and
        /// the same holds for Protocol and HostName.
        /// </summary>
        public static bool RootDeployment {
            get {
                _rootDeployment = AsFlag(CommandLine["RootDeployment"], false);
                return _rootDeployment;
            }
        }

        private static string _protocol;
        public static string Protocol {
            get {
                _protocol = CommandLine["Protocol"] ?? "http";
                return _protocol;
            }
        }

        private static string _hostName;
        public static string HostName {
            get {
                // Without a HostName switch, the instance name serves as the host.
                _hostName = CommandLine["HostName"] ?? Instance;
                return _hostName;
            }
        }

        private static string _websiterootpath = null;
        /// <summary>
        /// Precedence is the registry path, translated by IIS, then the command line. After that a
        /// root deployment uses WebApp as the path, and other deployments use the first IIS site,
        /// which throws if IIS reports no sites.
        /// </summary>
        public static string WebSiteRootPath {
            get {
                if (_websiterootpath == null) {
                    string result = GetInstanceWebSiteRootPath(Instance) ?? CommandLine["WebSiteRootPath"];
                    if (result == null) {
                        // if no root deployment, use the default rootpath
                        result = RootDeployment ? WebApp : WebSites[0].RootPath;
                    }
                    _websiterootpath = result;
                }
                return _websiterootpath;
            }
            // Clearing _website makes the next WebSite read search again with the new path.
            set {
                _websiterootpath = value;
                _website = null;
            }
        }

        private static string _webdir = null;
        /// <summary>
        /// Precedence is the registry, then the command line, then a computed path. A root
        /// deployment uses InetPubPath combined with the root path. Otherwise the site's physical
        /// path is combined with WebApp, e.g. C:\inetpub\wwwroot and "Agility" give
        /// C:\inetpub\wwwroot\Agility.
        /// </summary>
        public static string WebDir {
            get {
                if (_webdir == null) {
                    string result = (string)Reg.Default.GetValue(InstanceKey, "WebDir") ?? CommandLine["WebDir"];
                    if (result == null) {
                        result = RootDeployment ? Path.Combine(IIS.InetPubPath, WebSiteRootPath) : Path.Combine(WebSite.PhysicalPath, WebApp);
                    }
                    _webdir = result;
                }
                return _webdir;
            }
        }

        private static string _dbserver = null;
        /// <summary>
        /// Registry comes before command line here, and "(local)" is the fallback.
        /// </summary>
        public static string DbServer {
            get {
                if (_dbserver == null) {
                    string result = (string)Reg.Default.GetValue(InstanceKey, "DbServer") ?? CommandLine["DbServer"];
                    if (result == null) {
                        result = "(local)";
                    }
                    _dbserver = result;
                }
                return _dbserver;
            }
            // Any change, including the null that SetInstance assigns, forces a new connection on
            // next use.
            set {
                _dbserver = value;
                ClearConnection();
            }
        }

        private static string _dbuser = null;
        /// <summary>
        /// Unlike DbServer, the command line wins over the registry. An empty result selects
        /// integrated authentication (see DbNtAuth).
        /// </summary>
        public static string DbUser {
            get {
                if (_dbuser == null) {
                    string result = CommandLine["DbUser"] ?? (string)Reg.Default.GetValue(InstanceKey, "DbUser");
                    if (result == null) {
                        result = String.Empty;
                    }
                    _dbuser = result;
                }
                return _dbuser;
            }
            set {
                _dbuser = value;
                ClearConnection();
            }
        }

        private static string _dbpassword = null;
        /// <summary>
        /// Taken only from the command line and not reset by SetInstance, so it survives an
        /// instance switch.
        /// </summary>
        public static string DbPassword {
            get {
                if (_dbpassword == null) {
                    _dbpassword = CommandLine["DbPassword"] ?? String.Empty;
                }
                return _dbpassword;
            }
            set {
                _dbpassword = value;
                ClearConnection();
            }
        }

        /// <summary>
        /// Plain auto-properties with no default and no registry or command-line lookup.
        /// </summary>
        public static string WebAppDbUser { get; set; }
        public static string WebAppDbPassword { get; set; }

        /// <summary>
        /// True whenever DbUser is empty, including when neither the command line nor the registry
        /// supplies a user.
        /// </summary>
        public static bool DbNtAuth {
            get {
                return DbUser == String.Empty;
            }
        }

        private static string _dbname = null;
        /// <summary>
        /// Defaults to the WebApp name. The setter drops cached permissions because Permissions
        /// depends on whether DbName exists.
        /// </summary>
        public static string DbName {
            get {
                if (_dbname == null) {
                    string result = (string)Reg.Default.GetValue(InstanceKey, "DbName") ?? CommandLine["DbName"];
                    if (result == null) {
                        result = WebApp;
                    }
                    _dbname = result;
                }

                return _dbname;
            }
            set {
                _dbname = value;

                _permissions = null;
            }
        }

        private static string _elmahDbServer = null;
        /// <summary>
        /// The Elmah settings come only from the command line or fixed defaults, and neither
        /// SetInstance nor ClearConnection resets them.
        /// </summary>
        public static string ElmahDbServer {
            get {
                if (_elmahDbServer == null) {
                    _elmahDbServer = CommandLine["ElmahDbServer"] ?? "(local)";
                }

                return _elmahDbServer;
            }
            set {
                _elmahDbServer = value;
            }
        }

        private static string _elmahDbUserName = null;
        public static string ElmahDbUserName {
            get {
                if (_elmahDbUserName == null) {
                    _elmahDbUserName = CommandLine["ElmahDbUserName"] ?? "sa";
                }
                return _elmahDbUserName;
            }
            set {
                _elmahDbUserName = value;
            }
        }

        private static string _elmahDbPassword = null;
        public static string ElmahDbPassword {
            get {
                if (_elmahDbPassword == null) {
                    _elmahDbPassword = CommandLine["ElmahDbPassword"] ?? String.Empty;
                }
                return _elmahDbPassword;
            }
            set {
                _elmahDbPassword = value;
            }
        }

        private static string _elmahDbName = null;
        public static string ElmahDbName {
            get {
                if (_elmahDbName == null) {
                    _elmahDbName = CommandLine["ElmahDbName"] ?? "ElmahErrorLog";
                }

                return _elmahDbName;
            }
            set {
                _elmahDbName = value;
            }
        }

        public static string ExceptionsFolder {
            get {
                return ExceptionPaths.GetExceptionsLogDirectory();
            }
        }

        private static string _useexisting = null;
        /// <summary>
        /// Kept as a string, with the command line ahead of the registry. bool.TryParse accepts
        /// "true"/"false" in any case; otherwise an integer is treated as true when nonzero, so "1"
        /// is true, "0" is false and "yes" is false. The setter stores "True"/"False", which parse
        /// back.
        /// </summary>
        public static bool IsUseExistingUser {
            get {
                if (_useexisting == null) {
                    string result = CommandLine["UseExistingUser"] ?? (string)Reg.Default.GetValue(InstanceKey, "UseExistingUser");
                    if (result == null) {
                        result = "false";
                    }
                    _useexisting = result;
                }
                bool isTrue;
                if (bool.TryParse(_useexisting, out isTrue)) {
                    return isTrue;
                }

                int i;
                if (int.TryParse(_useexisting, out i)) {
                    return i != 0;
                }

                return false;
            }
            set {
                _useexisting = value.ToString();
            }
        }

        private static string _sqlsource = null;
        /// <summary>
        /// "Sql2k" and "Web" are relative paths, resolved against the process's current directory
        /// when the file system is accessed.
        /// </summary>
        public static string SqlSource {
            get {
                if (_sqlsource == null) {
                    _sqlsource = CommandLine["Sql"] ?? "Sql2k";
                }
                return _sqlsource;
            }
        }

        private static string _websource = null;
        public static string WebSource {
            get {
                if (_websource == null) {
                    _websource = CommandLine["Web"] ?? "Web";
                }
                return _websource;
            }
        }

        public static bool IsInstanceInstalled {
            get {
                return Reg.Default.KeyExists(InstanceKey);
            }
        }

        /// <summary>
        /// Installed means the instance key has a non-empty "SecureUser" value.
        /// </summary>
        public static bool IsSecureUserInstalled {
            get {
                return !String.IsNullOrEmpty((string)Reg.Default.GetValue(InstanceKey, "SecureUser"));
            }
        }

        private static string[] _existingdatabases = null;
        /// <summary>
        /// Reading this opens Connection if needed. The sort uses the same case-insensitive
        /// comparer as DatabaseExists, whose BinarySearch gives correct answers only on an array
        /// sorted this way.
        /// </summary>
        public static string[] ExistingDatabases {
            get {
                if (_existingdatabases == null) {
                    _existingdatabases = Database.GetDatabaseNames(Connection);
                    Array.Sort(_existingdatabases, CaseInsensitiveComparer.Default);
                }
                return _existingdatabases;
            }
        }

        public static bool IsInstallCapable {
            get {
                return Directory.Exists(WebSource);
            }
        }

        /// <summary>
        /// Uses the raw subkey count, so a "(Versions)" key alone makes this false.
        /// </summary>
        public static bool PriorUninstallRebootRequired {
            get {
                // No instances installed and setup.exe found in setup directory
                return InstalledInstanceCount == 0 && File.Exists(Path.Combine(SetupDir, Path.GetFileName(System.Reflection.Assembly.GetEntryAssembly().Location)));
            }
        }

        private static bool? _deletedatabase = null;
        /// <summary>
        /// A command-line flag can only force true. Without it the registry value is used, and it
        /// must be stored as a boolean for the cast to succeed.
        /// </summary>
        public static bool DeleteDatabase {
            get {
                if (!_deletedatabase.HasValue) {
                    if (AsFlag(CommandLine["DeleteDatabase"], false)) {
                        _deletedatabase = true;
                    } else if (Reg.Default.GetValue(InstanceKey, "DeleteDatabase") != null) {
                        _deletedatabase = (bool)Reg.Default.GetValue(InstanceKey, "DeleteDatabase");
                    } else {
                        _deletedatabase = false;
                    }
                }
                return _deletedatabase.Value;
            }
            set {
                _deletedatabase = value;
            }
        }

        private static bool _douninstall = false;
        public static bool DoUninstall {
            get {
                return _douninstall;
            }
            set {
                _douninstall = value;
            }
        }

        private static bool _doupgrade = false;
        public static bool DoUpgrade {
            get {
                return _doupgrade;
            }
            set {
                _doupgrade = value;
            }
        }

        /// <summary>
        /// When both DoUninstall and DoUpgrade are set, DoInstall is false and GetProgressMonitor
        /// treats the run as an uninstall.
        /// </summary>
        public static bool DoInstall {
            get {
                return !DoUninstall && !DoUpgrade;
            }
        }

        #endregion

        #region Connection

        private static IDisposable _connection = null;

        /// <summary>
        /// Opened on first access with the current server, user and password. After ClearConnection
        /// the next access reconnects.
        /// </summary>
        public static IDisposable Connection => _connection ?? (_connection = Database.GetConnection(DbServer, DbUser, DbPassword));

        /// <summary>
        /// Clears every cache filled through the connection, so nothing from the old server or
        /// login is reused.
        /// </summary>
        private static void ClearConnection() {
            _connection = null;
            _existingdatabases = null;
            _serverinfo = null;
            _permissions = null;
        }
        #endregion

        private static IDictionary _serverinfo = null;
        public static IDictionary ServerInfo {
            get {
                if (_serverinfo == null) {
                    _serverinfo = Database.GetServerInfo(Connection);
                }
                return _serverinfo;
            }
        }

        private static Database.Permissions _permissions = null;
        /// <summary>
        /// Checked against DbName when that database exists, otherwise against no database. Cleared
        /// by ClearConnection and by the DbName setter.
        /// </summary>
        public static Database.Permissions Permissions {
            get {
                if (_permissions == null) {
                    _permissions = Database.GetPermissions(DatabaseExists(DbName) ? DbName : null, Connection);
                }
                return _permissions;
            }
        }

        public static bool CanInstallSecureUser {
            // A secure user needs all three rights: adding the login, granting access and adding
            // role membership.
            get { return Permissions.CanAddLogin && Permissions.CanGrantAccess && Permissions.CanAddRoleMember; }
        }
        #region Form/console info

        private static FormInfo _forminfo = null;
        /// <summary>
        /// The title is copied from WizardTitle on first access; later changes to WizardTitle do
        /// not reach an existing FormInfo.
        /// </summary>
        public static FormInfo FormInfo {
            get {
                if (_forminfo == null) {
                    _forminfo = new FormInfo { FormTitle = WizardTitle };
                }
                return _forminfo;
            }
        }

        protected static string WizardTitle = "Agility Setup";

        #endregion

        #region State utilities
        /// <summary>
        /// Returns an array parallel to instances, with null where an instance has no "Version"
        /// value.
        /// </summary>
        public static string[] GetInstalledVersions(string[] instances) {
            string[] result = new string[instances.Length];
            for (int i = 0; i < instances.Length; i++) {
                string instance = instances[i];
                result[i] = GetInstanceVersion(instance);
            }
            return result;
        }

        public static string GetInstanceVersion(string instance) {
            return (string)Reg.Default.GetValue(GetInstanceKeyOf(instance), "Version");
        }

        public static string GetInstanceKeyOf(string instance) {
            return UninstallKey + "\\" + instance;
        }

        public static string GetInstanceWebApp(string instance) {
            return (string)Reg.Default.GetValue(GetInstanceKeyOf(instance), "WebApp");
        }

        public static string GetInstanceWebSiteRootPath(string instance) {
            return IIS.TranslateExistingWebSiteRootPath((string)Reg.Default.GetValue(GetInstanceKeyOf(instance), "WebSiteRootPath"));
        }

        /// <summary>
        /// Compares exactly and case-sensitively, reading two registry values per installed
        /// instance until a match.
        /// </summary>
        public static bool DoesInstanceExist(string websiterootpath, string webapp) {
            foreach (string instance in InstalledInstances) {
                if (websiterootpath == GetInstanceWebSiteRootPath(instance) && webapp == GetInstanceWebApp(instance)) {
                    return true;
                }
            }
            return false;
        }
        #endregion


        /// <summary>
        /// BinarySearch returns a non-negative index only on a match under the same comparer used
        /// to sort ExistingDatabases.
        /// </summary>
        public static bool DatabaseExists(string dbname) {
            return Array.BinarySearch(ExistingDatabases, dbname, CaseInsensitiveComparer.Default) >= 0;
        }

        public static bool IsDatabasePristine() {
            // A missing database counts as pristine, and the short-circuit skips querying a
            // database that does not exist.
            return !DatabaseExists(DbName) || _IsDatabasePristine();
        }

        private static bool _IsDatabasePristine() {
            // Pristine means dbo.SystemConfig does not exist. The query yields bit 1 in that case,
            // and the result is unboxed as bool.
            return (bool)Database.ScalarSql(@"
			select cast(case when not exists (
				select * from INFORMATION_SCHEMA.TABLES
				where TABLE_SCHEMA='dbo' and TABLE_NAME='SystemConfig'
			) then 1 else 0 end as bit)", DbName, Connection);
        }

        public static bool DoGac {
            get {
                return false;
            }
        }

        /// <summary>
        /// Native image generation is off unless requested, while symlinking below is on unless
        /// disabled.
        /// </summary>
        public static bool DoNgen {
            get {
                return AsFlag(CommandLine["ngen"], false);
            }
        }
        public static bool DoSymlink {
            get {
                return AsFlag(CommandLine["symlink"], true);
            }
        }

        public static string ProgramFiles {
            get {
                if (_programFiles == null) {
                    // Precedence is a "ProgramFiles" value read through the new version's setup
                    // key, then the command line, then the system Program Files folder.
                    _programFiles = NewAppVersion.SetupKey().RegValue("ProgramFiles") ?? CommandLine["ProgramFiles"] ?? System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
                }
                return _programFiles;
            }
        }
        private static string _programFiles;

        public static string MyProgramFilesDir {
            get {
                if (_myProgramFilesDir == null) {
                    // E.g. "C:\Program Files" combined with CorpName and AppName gives C:\Program
                    // Files\<CorpName>\<AppName>.
                    _myProgramFilesDir = Path.Combine(ProgramFiles, CorpName, AppName);
                }
                return _myProgramFilesDir;
            }
        }
        private static string _myProgramFilesDir;

        /// <summary>
        /// The first matching case wins: uninstall, then install when no instance key exists, then
        /// upgrade when the registered version is below the new one, else repair, which covers
        /// equal or newer installed versions. A QuietLevel above 1 gives a monitor with no window.
        /// Otherwise a GUI monitor is used, and Quiet suppresses its message boxes.
        /// </summary>
        protected static DisposableProgressMonitor GetProgressMonitor(Logger logger) {
            string description;
            if (DoUninstall) {
                description = $"Please wait while Setup uninstalls instance {Instance}";
            }
            else if (!IsInstanceInstalled) {
                description = $"Please wait while Setup installs {Instance}";
            }
            else if (OldAppVersion < NewAppVersion) {
                description = $"Please wait while Setup upgrades {Instance} from release {OldAppVersion}";
            }
            else {
                description = $"Please wait while Setup repairs {Instance}";
            }

            if (QuietLevel > 1) {
                return new InvisibleProgressMonitor(description, logger);
            }
            else {
                return new GuiProgressMonitor(FormInfo, description, logger) { SuppressMessageBox = Quiet };
            }
        }
    }
}
