/*
 * Shared static groundwork for the setup program. It parses the process command line once into a
 * name/value collection. From that, the uninstall registry key and the config sections, it derives
 * install paths, log location, quiet mode and supported version ranges, each cached on first read.
 * Derived classes call LoadParameters to fill an ISetupContext, the Log methods to write sections
 * through a Logger, and the Validate methods, which throw ApplicationException to stop setup.
 * Interactive checks show Yes/No message boxes; any answer other than Yes goes to AbortSetup,
 * which throws, while quiet mode skips those prompts and continues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Web.Administration;
using Newtonsoft.Json;
using ElviRa.Setup.Configuration;
using ElviRa.Morpheus.Setup.Configuration;
using ElviRa.Setup.Utility;
using static System.Runtime.Framework;

namespace ElviRa.Setup {
    public class GlobalBase {
        // This is the unique id of the Setup.exe and is also used by the uninstall registry key
        public static readonly string UniqueId = "ElviRa.Setup.57759285BCCC4ABA86750245E99B174F";

        protected static readonly string CorpName = "Alvotia";
        protected static readonly string AppName = "Agility";

        /// <summary>
        /// Separators between a switch name and its value; only the first one found splits, so
        /// "/a=b:c" gives key "a" and value "b:c".
        /// </summary>
        private static readonly char[] _CommandLineDelims = {':', '='};
        /// <summary>
        /// Either character may start a switch, so "/quiet" and "-quiet" are the same switch.
        /// </summary>
        private static readonly string _CommandLineStartChar = "/-";
        private static readonly RegexOptions _rxOptions = RegexOptions.ExplicitCapture | RegexOptions.Compiled;
        private static readonly Regex _rxUsername = new Regex(@"^[\w%\-.]+\\[\w .~!`#$%^&()\-']+$", _rxOptions);
        private static NameValueCollection _commandline;

        public static Point DesktopLocation = new Point(int.MinValue, int.MinValue);
        public static NameValueCollection CommandLine {
            get {
                // Parsed on first read and kept for the life of the process; a NameValueCollection
                // built with the default constructor compares keys without regard to case, so "/U"
                // reads the same as "/u".
                if (_commandline == null) {
                    _commandline = new NameValueCollection();
                    ParseCommandLine(Environment.GetCommandLineArgs(), _commandline);
                }
                return _commandline;
            }
        }

        private static void ParseCommandLine(string[] args, NameValueCollection namevalues) {
            // Starts at 1 because the first element of GetCommandLineArgs is the program itself.
            for (int ii = 1; ii < args.Length; ii++) {
                string arg = args[ii];
                if (_CommandLineStartChar.IndexOf(arg[0]) >= 0) {
                    int p = arg.IndexOfAny(_CommandLineDelims, 1);
                    if (p == -1) {
                        // A switch with no separator is stored with an empty value, which AsFlag
                        // reads as true; e.g. "-quiet" gives key "quiet" and value "".
                        namevalues.Add(arg.Substring(1), string.Empty);
                    } else {
                        namevalues.Add(arg.Substring(1, p - 1), arg.Substring(p + 1));
                    }
                } else {
                    // Arguments without a leading switch character go under the null key, which
                    // LoadParameters reads as the instance name; several such arguments come back
                    // from the collection joined by commas.
                    namevalues.Add(null, arg);
                }
            }
        }

        /// <summary>
        /// Absent (null) gives the default, present without a value gives true, otherwise the text
        /// must parse as a boolean; e.g. "/r=false" gives false and "/r=no" throws FormatException.
        /// </summary>
        protected static bool AsFlag(string value, bool defaultValue = false) {
            if (value == null) {
                return defaultValue;
            }

            return value == string.Empty ? true : bool.Parse(value);
        }

        protected static void LoadParameters(ISetupContext ctx) {
            ctx.DoUninstall = AsFlag(CommandLine["u"]);
            ctx.DoUpgrade = AsFlag(CommandLine["r"]);

            if (ctx.DoUninstall && ctx.DoUpgrade) {
                throw new ApplicationException("Invalid parameters: cannot specify both /u and /r.");
            }

            // When no instance is named and the context is not installing, a single installed
            // instance is picked so uninstall or upgrade need no argument; with two or more
            // installed the instance stays null.
            ctx.Instance = CommandLine[null];
            if (ctx.Instance == null && !ctx.DoInstall && ctx.InstalledInstanceCount == 1) {
                ctx.Instance = ctx.InstalledInstances[0];
            }
        }

        /// <summary>
        /// Registry path of the uninstall entry; AppDir and SetupDir are read from its values.
        /// </summary>
        public static string UninstallKey => $"HKLM\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{UniqueId}";

        private static string _appdir;
        public static string AppDir {
            get {
                // First found wins: the uninstall key's AppDir value, then /AppDir, then an
                // app-named folder under CommonApplicationData, so a registered value overrides
                // the command line. Cached, so later changes to either source are not seen.
                return _appdir ?? (_appdir = (string)Reg.Default.GetValue(UninstallKey, "AppDir") ?? 
                                            CommandLine["AppDir"] ?? 
                                            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                         AppName));
            }
        }

        private static string _setupdir;
        public static string SetupDir {
            get {
                // The registered SetupDir, else a Setup folder inside AppDir.
                return _setupdir ??
                       (_setupdir = (string)Reg.Default.GetValue(UninstallKey, "SetupDir") ?? Path.Combine(AppDir, "Setup"));
            }
        }

        private static string _logfile;
        public static string LogFile {
            get {
                // Path.Combine in LogFilename discards SetupDir when this is rooted, e.g.
                // "/LogFile=C:\logs\s.log" is used as is, while the default lands at
                // SetupDir\setup.log.
                return _logfile ?? (_logfile = (CommandLine["LogFile"] ?? "setup.log"));
            }
        }

        private static string _logfilename;
        public static string LogFilename {
            get {
                return _logfilename ?? (_logfilename = Path.Combine(SetupDir, LogFile));
            }
        }

        /// <summary>
        /// Only presence is checked, so /quiet with any value, including /quiet=false, counts as
        /// quiet.
        /// </summary>
        public static bool Quiet => CommandLine["quiet"] != null;

        private static int? _quietlevel;
        public static int QuietLevel {
            get {
                // e.g. "/quiet=2" gives 2; "/quiet" alone or a non-numeric value gives 1; no
                // /quiet gives 0.
                if (!_quietlevel.HasValue) {
                    if (Quiet) {
                        int level;
                        _quietlevel = int.TryParse(CommandLine["quiet"], out level) ? level : 1;
                    } else {
                        _quietlevel = 0;
                    }
                }
                return _quietlevel.Value;
            }
        }

        public static bool CheckDomainUsername(string username) {
            return _rxUsername.IsMatch(username);
        }

        private static FrameworkInfo _installedFrameworkInfo;
        public static FrameworkInfo InstalledFrameworkInfo {
            get {
                // Chooses the 32- or 64-bit framework record once, per Use64BitAspNet.
                return _installedFrameworkInfo ?? (_installedFrameworkInfo = ChooseInstalledFramework());
            }
        }

        private static SupportedVersions _supportedNetFx;
        public static SupportedVersions SupportedNetFx {
            get {
                // Read from the application configuration the first time and cached; the cast
                // assumes the section's handler produces SupportedVersions.
                return _supportedNetFx ??
                       (_supportedNetFx = (SupportedVersions)ConfigurationManager.GetSection("Setup.SupportedNetFx"));
            }
        }

        private static SupportedVersions _supportedSqlServer;
        public static SupportedVersions SupportedSqlServer {
            get {
                // Same caching, for the section listing known SQL Server versions.
                return _supportedSqlServer ??
                       (_supportedSqlServer = (SupportedVersions)ConfigurationManager.GetSection("Setup.KnownSqlVersions"));
            }
        }

        /// <summary>
        /// Returns false only for a hard stop: a version under Min or a known version with
        /// ErrorText. Otherwise it returns true with message null or set to a warning; a later
        /// check overwrites an earlier message, so a version below WarnBelow that also has
        /// WarningText reports the WarningText. A missing ProductVersion returns true with a note.
        /// </summary>
        public static bool CheckServerVersion(IDictionary serverinfo, out string message) {
            message = null;
            if (serverinfo.Contains("ProductVersion")) {
                // The Version constructor throws on text that is not a dotted number.
                Version version = new Version((string)serverinfo["ProductVersion"]);
                if (version < SupportedSqlServer.Min.Version) {
                    message = $"This application requires {SupportedSqlServer.Min.DisplayText} or greater.";
                    return false;
                } else if (SupportedSqlServer.WarnBelow != null && version < SupportedSqlServer.WarnBelow.Version) {
                    message = $"This application is not supported below {SupportedSqlServer.WarnBelow.DisplayText}.";
                }
                // Versions above Max skip the known-version lookup entirely.
                if (version > SupportedSqlServer.Max.Version) {
                    message = $"This application is not supported above {SupportedSqlServer.Max.DisplayText}.";
                } else {
                    SupportedVersion known = SupportedSqlServer.GetVersion(version);
                    if (known != null) {
                        if (known.ErrorText != null) {
                            message = known.ErrorText;
                            return false;
                        } else if (known.WarningText != null) {
                            message = known.WarningText;
                        }
                    }
                }
            } else {
                message = "Unable to determine SQL Server's version.";
            }

            return true;
        }

        protected static void LogSetupInfo(Logger logger) {
            using (logger.Section("Setup.exe Information")) {
                logger.WriteLine("Version: " + Assembly.GetEntryAssembly().GetName().Version);
                logger.WriteLine("CLR: " + Environment.Version);
                // IntPtr.Size * 8 gives 32 or 64, the bitness of this process.
                logger.WriteLine("Application: " + (IntPtr.Size * 8) + "-bit");
                logger.WriteLine("Wow64: " + CurrentProcess.IsWow64);
                logger.WriteLine("Command Line: " + Environment.CommandLine);
                logger.WriteLine("Directory: " + Environment.CurrentDirectory);
            }
        }
        protected static void LogEnvironment(Logger logger) {
            using (logger.Section("Environment Information")) {
                logger.WriteLine("This machine: " + Environment.MachineName);
                logger.WriteLine("OS: " + Environment.OSVersion);
            }

            using (logger.Section("IIS")) {
                int version = IIS.VersionInstalled;
                // Formats VersionInstalled as major*100+minor, the same scale as the 500 and 700
                // thresholds; e.g. 1000 prints "10.0".
                logger.WriteLine(string.Format("Version: {0}.{1}", version / 100, version % 100));
                logger.WriteLine("Enable32bitAppOnWin64: " + IIS.Is32bitAppOnWin64);
                // Components are listed only from 700 up, the same range ValidateIIS checks them
                // in.
                if (version >= 700) {
                    using (logger.Section("Installed Components")) {
                        foreach (string component in IIS.InstalledComponents) {
                            logger.WriteLine(component);
                        }
                    }
                }
            }
            using (logger.Section("Installed .NET Frameworks")) {
                logger.WriteLine(Installed32.ToString());
                if (Has64bit) {
                    logger.WriteLine(Installed64.ToString());
                }
            }
        }

        protected static void LogServerInfo(Logger logger, IDictionary serverinfo) {
            using (logger.Section("SQL Server Information")) {
                foreach (DictionaryEntry de in serverinfo) {
                    logger.WriteLine(string.Format("{0}: {1}", de.Key, de.Value));
                }
            }
        }

        protected static void LogConnectionInfo(Logger logger, ISetupContext ctx) {
            using (logger.Section("Db Connection Information")) {
                logger.WriteLine("Server: " + ctx.DbServer);
                logger.WriteLine("User: " + ctx.DbUser);
                logger.WriteLine("Database: " + ctx.DbName);
                logger.WriteLine("DatabaseExists? " + ctx.DatabaseExists(ctx.DbName));
                // Permissions are logged as a section nested inside the connection section.
                LogPermissions(logger, ctx);
            }
        }

        private static void LogPermissions(Logger logger, ISetupContext ctx) {
            using (logger.Section("Permissions")) {
                logger.WriteLine("CanCreateDatabase? " + ctx.Permissions.CanCreateDatabase);
                logger.WriteLine("CanAlterDatabase? " + ctx.Permissions.CanAlterDatabase);
                logger.WriteLine("CanAlterOfflineDatabase? " + ctx.Permissions.CanAlterOfflineDatabase);
                logger.WriteLine("CanAddLogin? " + ctx.Permissions.CanAddLogin);
                logger.WriteLine("CanGrantAccess? " + ctx.Permissions.CanGrantAccess);
                logger.WriteLine("CanAddRoleMember? " + ctx.Permissions.CanAddRoleMember);
                logger.WriteLine("CanExecuteDDL? " + ctx.Permissions.CanExecuteDDL);
            }
        }

        /// <summary>
        /// Validates the IIS version and makes sure the required features are installed if it's version 7 or above.
        /// </summary>
        /// <exception cref="ApplicationException">If a condition is not met.</exception>
        protected static void ValidateIIS(string appname) {
            // Below 500 setup stops; from 700 required components are checked; versions in between
            // only get a warning prompt.
            if (IIS.VersionInstalled < 500) {
                throw new ApplicationException("This application requires Internet Information Services 5 or above.");
            } else if (IIS.VersionInstalled >= 700) {
                List<string> missing = new List<string>();
                // Each key is a '|'-separated list of alternative component names and its value is
                // the text shown when none of them is installed; e.g. key "A|B" is satisfied by
                // either A or B.
                NameValueCollection expected = (NameValueCollection)ConfigurationManager.GetSection("Setup.RequiredIISComponents");
                foreach (string name in expected) {
                    string[] names = name.Split('|');
                    if (!IIS.InstalledComponents.Intersect(names).Any()) {
                        missing.Add(expected[name]);
                    }
                }
                if (missing.Count > 0) {
                    // All missing components are reported together, one per line.
                    throw new ApplicationException(("This application requires the following components of Internet Information Services:\n\n" + string.Join("\n", missing)));
                }
            }
            else {
                // Quiet mode skips the prompt and continues.
                if (!Quiet && DialogResult.Yes != Prompt("Internet Information Services 6 is no longer supported.", appname)) {
                    AbortSetup();
                }
            }
        }

        /// <summary>
        /// Additional ensurance for the upgrade
        /// </summary>
        protected static void ValidateUpgradePath(string appname, bool rootDeployment, string websiteRootPath) {
            // A root deployment must exist as a website named appname; otherwise a virtual
            // directory of that name must exist under websiteRootPath. string.Equals here is exact
            // and case-sensitive.
            if (rootDeployment) {
                if (IIS.GetWebSites().FirstOrDefault(w => w.Name.Equals(appname)) == null)
                    throw new ApplicationException(string.Format("This application {0} is not deployed as website",
                                                                 appname));
            } else {
                if (!IIS.DoesVirtualDirExist(websiteRootPath, appname))
                    throw new ApplicationException(string.Format("This application {0} virtual directory does not exist",
                                                                 appname));
            }
        }

        /// <summary>
        /// Ensures that a website named after the root path does not already exist
        /// </summary>
        protected static void ValidateRootPath(bool rootDeployment, string websiteRootPath) {
            // Only root deployments are checked; a virtual-directory deployment passes without a
            // lookup.
            if (rootDeployment) {
                if (IIS.GetWebSites().FirstOrDefault(w => w.Name.Equals(websiteRootPath)) != null)
                    throw new ApplicationException(string.Format("Website \"{0}\" already exist", websiteRootPath));
            }
        }

        /// <summary>
        /// The framework check runs first and may prompt or throw before SQL Server is looked at.
        /// Unlike CheckServerVersion, this throws only for hard stops (below Min or a known
        /// ErrorText) and ignores WarnBelow, Max and warnings; a null serverinfo skips the SQL
        /// checks.
        /// </summary>
        protected static void ValidateEnvironment(Logger logger, IDictionary serverinfo, string appname) {
            ValidateFramework(logger, appname);
            if (serverinfo != null) {
                if (serverinfo.Contains("ProductVersion")) {
                    Version version = new Version((string)serverinfo["ProductVersion"]);
                    if (version < SupportedSqlServer.Min.Version) {
                        throw new ApplicationException($"This application requires {SupportedSqlServer.Min.DisplayText} or greater.");
                    } else {
                        SupportedVersion known = SupportedSqlServer.GetVersion(version);
                        if (known != null && known.ErrorText != null) {
                            throw new ApplicationException(known.ErrorText);
                        }
                    }
                } else {
                    logger.WriteLine("Warning: cannot determine SQL Server version");
                }
            }
        }
        private static void ValidateFramework(Logger logger, string appname) {
            ValidateVersion(logger, appname, SupportedNetFx, InstalledFrameworkInfo);
        }

        /// <summary>
        /// Order: below Min throws; below WarnBelow prompts; above Max prompts, otherwise a
        /// matching known version throws on ErrorText or prompts on WarningText. ErrorText throws
        /// even in quiet mode, while every prompt is skipped when Quiet. Reaching the end logs the
        /// framework used.
        /// </summary>
        private static void ValidateVersion(Logger logger, string appname, SupportedVersions supported, FrameworkInfo installed) {
            if (installed == null) {
                throw new ApplicationException("Cannot determine the installed version of .NET Framework.");
            }

            // Looked up before the range checks but used only when the version is not above Max.
            SupportedVersion version = supported.GetVersion(installed.Version);
            string description = installed.Description;

            if (installed.Version < supported.Min.Version) {
                throw new ApplicationException($"This application requires at least {supported.Min.DisplayText} ({supported.Min.Version}).\nFound {description}.");
            }
            if (supported.WarnBelow != null && installed.Version < supported.WarnBelow.Version) {
                if (!Quiet && DialogResult.Yes != PromptUnsupportedBelowVersion(appname, supported.WarnBelow, description)) {
                    AbortSetup();
                }
            }
            if (installed.Version > supported.Max.Version) {
                if (!Quiet && DialogResult.Yes != PromptHighVersion(appname, supported.Max, description)) {
                    AbortSetup();
                }
            } else if (version != null) {
                if (version.ErrorText != null) {
                    throw new ApplicationException(version.ErrorText);
                } else if (version.WarningText != null && !Quiet) {
                    if (DialogResult.Yes != Prompt(version.WarningText, appname)) {
                        AbortSetup();
                    }
                }
            }
            logger.WriteLine($"Info: Using {description}");
        }
        /// <summary>
        /// Always throws; callers rely on this to leave validation when the user declines.
        /// </summary>
        private static void AbortSetup() {
            throw new ApplicationException("Setup was cancelled by the user.");
        }
        private static FrameworkInfo ChooseInstalledFramework() {
            return Use64BitAspNet ? Installed64 : Installed32;
        }

        /// <summary>
        /// The 64-bit framework is used when the process or OS is 64-bit (native or under WOW64)
        /// and IIS is not set to run 32-bit apps on 64-bit Windows.
        /// </summary>
        private static bool Use64BitAspNet => (CurrentProcess.IsNative64 || CurrentProcess.IsWow64) && !IIS.Is32bitAppOnWin64;

        /// <summary>
        /// Appended by Prompt to general warnings so that Yes means continue.
        /// </summary>
        public static readonly string ProceedPrompt = "\n\nDo you want to proceed with installation regardless?";
        private static DialogResult PromptUnsupportedBelowVersion(string appname, SupportedVersion warnBelow, string current) {
            return MessageBox.Show($"This application is not supported below {warnBelow.DisplayText}.\n\nDo you want to install using {current}?",
                appname, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
        private static DialogResult PromptHighVersion(string appname, SupportedVersion max, string current) {
            return MessageBox.Show($"This application is not supported above {max.DisplayText}.\n\nDo you want to install using {current}?",
                appname, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        private static DialogResult Prompt(string msg, string appname) {
            return MessageBox.Show(msg + ProceedPrompt, appname, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        public static bool IsSystemDatabase(string database) {
            return Database.IsSystem(database);
        }
    }
}
