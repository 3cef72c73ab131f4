/*
 * Runs the whole setup program from start to exit. Main parses the command line, builds the shared
 * runtime parameters and opens a logger; Run then refuses to continue if another setup copy is
 * running, logs system details, checks the .NET Framework and, unless quiet, fills the parameters
 * through a wizard sequence. After that it checks the SQL Server version and the instance's
 * install state, then ExecuteSetup builds either an uninstall sequence or an install/upgrade
 * sequence of steps and runs it under a progress monitor. Any exception is logged and shown and
 * gives exit code 1; a bad command line gives 2 and success gives 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ookii.CommandLine;
using ElviRa.Morpheus.Utility;
using ElviRa.Morpheus.Setup.Actions;
using ElviRa.Morpheus.Setup.Configuration;
using ElviRa.Morpheus.Setup.Install;
using ElviRa.Morpheus.Setup.Utility;
using ElviRa.Morpheus.Setup.Wizard;
using ElviRa.Morpheus.Setup.Progress;
using StringExtensions = ElviRa.Morpheus.Utility.StringExtensions;

namespace ElviRa.Morpheus.Setup
{
	public class Global
	{
		// A-la Fields
		readonly SetupExeInfo Self;
		/// <summary>
		/// Shared by every step of a run; the failure path closes it before showing the error
		/// dialog.
		/// </summary>
		readonly Logger Logger;
		/// <summary>
		/// Filled from the command line and saved settings, then changed by the wizard pages, and
		/// read by every validation and install step afterwards.
		/// </summary>
		readonly RuntimeParameters Parameters;

		/// <summary>
		/// One instance is handed to every wizard page, the error form and the GUI progress
		/// monitor, so they all show the same title.
		/// </summary>
		readonly FormInfo FormInfo;
		/// <summary>
		/// Filled on the first read of InstalledFrameworkInfo. If ChooseInstalledFramework returns
		/// null, nothing is cached and the next read looks again.
		/// </summary>
		static Framework.FrameworkInfo _installedFrameworkInfo;

		/// <summary>
		/// Loaded from the "Setup.KnownSqlVersions" configuration section on first use and reused
		/// afterwards.
		/// </summary>
		static SupportedVersions _supportedSqlServer;

		static Global()
		{
			// Registered in the static constructor, which runs before Main. Exceptions thrown
			// outside RunWithFinalConfirmations' catch, such as while building the parameters or
			// the logger, therefore still reach the user as a message box.
			AppDomain.CurrentDomain.UnhandledException += delegate(object sender, UnhandledExceptionEventArgs args)
			{
				MessageBox.Show(args.ExceptionObject.ToString(), Constants.SetupName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				if (args.IsTerminating)
				{
					// Matches the failure exit code that RunWithFinalConfirmations returns.
					Environment.Exit(1);
				}
			};
		}

		/// <summary>
		/// Windows Forms dialogs and wizard pages need a single-threaded apartment.
		/// </summary>
		[STAThread]
		static int Main(string[] arguments)
		{
			Application.EnableVisualStyles();

			CommandLine cmdLine = ParseCommandLine(arguments);
			// Null means parsing failed and ParseCommandLine has already shown the reason, so the
			// process exits with code 2 and nothing else runs.
			if (cmdLine == null)
				return 2;

			// Sets a static timeout before the instance manager and parameter objects below are
			// built.
			if (cmdLine.ConnectTimeout.HasValue)
				Database.ConnectTimeout = cmdLine.ConnectTimeout.Value;

			var runtimeSettings = new SavedParameters();
			var instances = new InstanceManager(cmdLine);
			var parameters = new RuntimeParameters(cmdLine, runtimeSettings, instances);

			// Both objects are disposed after the run returns, on success and on failure alike;
			// the returned value becomes the process exit code.
			using (var logger = new Logger(parameters.LogFilename))
			using (var self = new SetupExeInfo())
				return new Global(self, logger, parameters).RunWithFinalConfirmations();
		}

		private static CommandLine ParseCommandLine(string[] arguments)
		{
			var cmdLineParser = new CommandLineParser<CommandLine>();
			try {
				return cmdLineParser.Parse(arguments);
			} catch (CommandLineArgumentException ex) {
				// Argument errors are reported with a message box rather than console output,
				// because this is a GUI program.
				MessageBox.Show(ex.Message, Constants.SetupName, MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return null;
			}
		}

		public Global(SetupExeInfo self, Logger logger, RuntimeParameters parameters)
		{
			Self = self;
			Logger = logger;
			Parameters = parameters;

			// Every form gets the completion-style title from this point on.
			FormInfo = new FormInfo { FormTitle = Constants.SetupCompleteName };
		}

		int RunWithFinalConfirmations()
		{
			try
			{
				Run();
			}
			catch (Exception ex)
			{
				// The failure is logged first, because ShowFailureConfirmation closes the logger
				// before it shows the dialog.
				LogFailure(ex);
				ShowFailureConfirmation(ex);
				return 1;
			}

			return 0;
		}

		void ShowFailureConfirmation(Exception e)
		{
			// In quiet mode no dialog appears, so exit code 1 and the log are the only signs of
			// failure.
			if (!Parameters.Quiet)
			{
				string message = "";
				// Joins the whole exception chain, one message per line. An outer "A" wrapping an
				// inner "B" gives "A\nB\n".
				for (Exception cur = e; cur != null; cur = cur.InnerException)
					message += cur.Message + "\n";
				// The log is closed before the dialog, so the file whose path the form shows has
				// been fully written while the user reads it.
				Logger.Close();
				var form = new ErrorForm(FormInfo)
				{
					ErrorMessage = message,
					LogFilePath = Parameters.LogFilename,
				};
				form.SetButtons(false);
				form.ShowDialog();
			}
		}

		private void ShowSuccessConfirmation()
		{
			if (!Parameters.Quiet)
				MessageBox.Show("Setup Completed Successfully", "Setup Succeeded", MessageBoxButtons.OK,
								MessageBoxIcon.Information);
		}

		private void LogFailure(Exception e)
		{
			Logger.Write("SETUP FAILED", e);
		}

		private void Run()
		{
			// Checked before the log is opened or the working directory changes, so a second copy
			// stops without touching either.
			if (!Self.IsOnlyRunningSetup())
				throw new ApplicationException("Another copy of Setup is already running; this copy will terminate.");

			// Relative paths used later resolve against the folder that holds the setup
			// executable.
			System.IO.Directory.SetCurrentDirectory(Self.Directory);

			Logger.Open();
			Logger.LogProperties("Setup.exe Information", Self);
			Logger.LogProperties("Environment Information", new EnvironmentInfo());

			SystemInformationServices.LogDotNetFrameworks(Logger);

			// The framework is checked before the wizard and checked again in ValidateEnvironment
			// for actions that install new files.
			ValidateFramework();

			// False only when the user cancels the wizard. Run then returns normally, the exit
			// code is 0 and no success message appears.
			if (RunWizard())
			{
				SystemInformationServices.LogInstallInfo(Logger, Parameters);

				// Runtime info is built after the wizard, so it uses the servers and databases
				// chosen there. Analytics info is always built, but the code below only logs it
				// when IntegrateAnalytics is set.
				var enterpriseRuntime = new DatabaseRuntimeInfo(Parameters.Enterprise);
				var datamartRuntime = new DatabaseRuntimeInfo(Parameters.Datamart);
				var analyticsRuntime = new DatabaseRuntimeInfo(Parameters.Analytics);

				// The SQL Server version check uses the datamart server's properties and runs only
				// for actions that need the new files.
				if (Parameters.ActionRequiresNewBits)
					ValidateEnvironment(datamartRuntime.ServerInfo);

				// Must follow the wizard, because the wizard picks both the action and the
				// instance.
				ValidateActionVsInstalled();

				SystemInformationServices.LogConnectionInfo(Logger, Parameters.Enterprise, enterpriseRuntime);
				SystemInformationServices.LogConnectionInfo(Logger, Parameters.Datamart, datamartRuntime);
				if (Parameters.IntegrateAnalytics)
					SystemInformationServices.LogConnectionInfo(Logger, Parameters.Analytics, analyticsRuntime);

				ExecuteSetup(enterpriseRuntime, datamartRuntime, analyticsRuntime);

				// Reached only when ExecuteSetup returned without throwing.
				ShowSuccessConfirmation();
			}
		}

		private void ValidateActionVsInstalled()
		{
			// Compares two booleans. For example, an action that needs no existing files (install)
			// run against an instance whose IsInstalled is true fails with "Cannot Install:
			// instance X already exists."
			if (Parameters.ActionRequiresOldBits != Parameters.Instance.IsInstalled)
				throw new ApplicationException(string.Format("Cannot {0}: instance {1} {2}.", Parameters.Action, Parameters.Instance.Name, Parameters.Instance.IsInstalled ? "already exists" : "does not exist"));
		}

		private bool RunWizard()
		{
			// In quiet mode the pages are skipped, the parameters stay as built from the command
			// line and saved settings, and the method returns true.
			if (!Parameters.Quiet)
			{
				// Pages are added in display order; Execute returns false when the user cancels.
				var wizards = new Sequence(Constants.SetupName);
				wizards.Add(new WelcomeScreenWizard(FormInfo, Parameters));
				wizards.Add(new ActionSelectWizard(FormInfo, Parameters));
				wizards.Add(new InstanceSelectWizard(FormInfo, Parameters));
				wizards.Add(new EnterpriseDatabaseInfoWizard(FormInfo, Parameters));
				wizards.Add(new EnterpriseDatabaseNameWizard(FormInfo, Parameters));
				wizards.Add(new DatamartDatabaseInfoWizard(FormInfo, Parameters));
				wizards.Add(new DatamartDatabaseNameWizard(FormInfo, Parameters));
				wizards.Add(new AnalyticsDatabaseInfoWizard(FormInfo, Parameters));
				wizards.Add(new AnalyticsDatabaseNameWizard(FormInfo, Parameters));
				wizards.Add(new DeleteDatabaseWizard(FormInfo, Parameters));
				wizards.Add(new InstallLocationWizard(FormInfo, Parameters));
				wizards.Add(new ReadyWizard(FormInfo, Parameters));
				if (!wizards.Execute())
				{
					Logger.WriteLine("Setup was cancelled by the user.");
					return false;
				}
			}
			return true;
		}

		// Properties

		public static Framework.FrameworkInfo InstalledFrameworkInfo
		{
			get { return _installedFrameworkInfo ?? (_installedFrameworkInfo = ChooseInstalledFramework()); }
		}

		public static SupportedVersions SupportedSqlServer
		{
			// The configuration section is cast directly to SupportedVersions and cached, so later
			// reads do not touch the configuration file.
			get { return _supportedSqlServer ?? (_supportedSqlServer = (SupportedVersions)ConfigurationManager.GetSection("Setup.KnownSqlVersions")); }
		}

		// Internal operations

		protected void ValidateEnvironment(IDictionary<string, object> serverinfo)
		{
			ValidateFramework();
			// A missing server-info dictionary skips the SQL check silently. A dictionary without
			// "ProductVersion" only logs a warning. In both cases setup continues.
			if (serverinfo != null)
				if (serverinfo.ContainsKey("ProductVersion"))
				{
					// The server's version string is parsed into a Version and compared field by
					// field. If Min is 10.0, a server reporting "9.00.5000" gives 9.0.5000, which
					// is below 10.0, so setup stops.
					var ver = new Version((string) serverinfo["ProductVersion"]);
					if (ver < SupportedSqlServer.Min.Version)
						throw new ApplicationException(string.Format("This application requires {0} or greater.", SupportedSqlServer.Min.DisplayText));

					// A known version whose entry carries ErrorText is blocked even when it is
					// above the minimum.
					SupportedVersion known = SupportedSqlServer.GetVersion(ver);
					if (known != null && known.ErrorText != null)
						throw new ApplicationException(known.ErrorText);
				}
				else
					Logger.WriteLine("Warning: cannot determine SQL Server version");
		}

		private void ValidateFramework()
		{
			// Uses the supported-.NET table from SystemInformationServices and the framework that
			// matches this process's bitness.
			ValidateVersion(SupportedNetFxVersions, InstalledFrameworkInfo);
		}

		/// <summary>
		/// Checks run in a fixed order: an undetectable framework or one below Min throws; one
		/// below WarnBelow or above Max asks the user; otherwise the entry for that exact version
		/// may throw or warn. Quiet mode skips every prompt and continues, but errors still throw.
		/// </summary>
		private void ValidateVersion(SupportedVersions supported, Framework.FrameworkInfo installed)
		{
			if (installed == null)
				throw new ApplicationException("Cannot determine the installed version of .NET Framework.");

			// Looked up first but used only when the installed version is not above Max.
			var test = supported.GetVersion(installed.Version);
			string found = installed.Description;
			if (installed.Version < supported.Min.Version)
				throw new ApplicationException(string.Format("This application requires at least {0} ({1}).\nFound {2}.", supported.Min.DisplayText, supported.Min.Version, found));

			// Quiet is tested before the prompt, so in quiet mode a version below WarnBelow is
			// accepted without asking.
			if (supported.WarnBelow != null && installed.Version < supported.WarnBelow.Version
					 && !Parameters.Quiet
					 && PromptUnsupportedBelowVersion(Constants.SetupName, supported.WarnBelow, found) != DialogResult.Yes)
				throw new ApplicationException("Setup was cancelled by the user.");

			// A version above Max bypasses the per-version error and warning texts; only the
			// Yes/No prompt applies.
			if (installed.Version > supported.Max.Version)
			{
				if (!Parameters.Quiet && PromptHighVersion(Constants.SetupName, supported.Max, found) != DialogResult.Yes)
					throw new ApplicationException("Setup was cancelled by the user.");
			}
			else if (test != null)
			{
				if (test.ErrorText != null)
					throw new ApplicationException(test.ErrorText);
				else if (test.WarningText != null && !Parameters.Quiet && Prompt(test.WarningText, Constants.SetupName) != DialogResult.Yes)
					throw new ApplicationException("Setup was cancelled by the user.");
			}

			// Reached only when every check passed or the user answered Yes to each prompt.
			Logger.WriteLine(string.Format("Info: Using {0}", found));
		}

		static Framework.FrameworkInfo ChooseInstalledFramework()
		{
			// The 64-bit framework is chosen for a native 64-bit process and also for a 32-bit
			// process running under WOW64 on a 64-bit OS.
			return Use64BitNet ? Framework.Installed64 : Framework.Installed32;
		}

		static SupportedVersions SupportedNetFxVersions
		{
			get { return SystemInformationServices.SupportedNetFx; }
		}

		static bool Use64BitNet
		{
			get
			{
				return CurrentProcess.IsNative64 || CurrentProcess.IsWow64;
			}
		}

		// Install / uninstall checks
		public bool PriorUninstallRebootRequired
		{
			// True when no instance is registered but SetupDir still holds a file with the running
			// executable's file name. ValidateInstall treats this as an earlier uninstall that
			// needs a reboot.
			get { return !Parameters.InstalledInstances.Any() && File.Exists(Path.Combine(Parameters.SetupDir, Path.GetFileName(Assembly.GetEntryAssembly().Location))); }
		}

		public static bool CanInstallSecureUser(Database.Permissions permissions)
		{
			// All three permissions are needed to create the secure login, user and role
			// membership. ValidateInstall applies this to both the enterprise and the datamart
			// connection.
			return permissions.CanAddLogin && permissions.CanGrantAccess && permissions.CanAddRoleMember;
		}

		static DialogResult PromptUnsupportedBelowVersion(string appname, SupportedVersion warnBelow, string current)
		{
			// Any answer other than Yes makes ValidateVersion cancel setup; the same holds for the
			// two prompts below.
			return MessageBox.Show(string.Format("This application is not supported below {0}.\n\nDo you want to install using {1}?", warnBelow.DisplayText, current),
							appname, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}

		static DialogResult PromptHighVersion(string appname, SupportedVersion max, string current)
		{
			return MessageBox.Show(string.Format("This application is not supported above {0}.\n\nDo you want to install using {1}?", max.DisplayText, current),
							appname, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}

		static DialogResult Prompt(string msg, string appname)
		{
			return MessageBox.Show(msg + "\n\nDo you want to proceed with installation regardless?", appname, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}

		protected DisposableProgressMonitor GetProgressMonitor()
		{
			string title = GetAppropriateWaitTitle();

			// VeryQuiet gives a windowless monitor that only logs. Quiet alone still shows the
			// progress window but suppresses its message boxes.
			return Parameters.VeryQuiet
				? new InvisibleProgressMonitor(title, Logger)
				: new GuiProgressMonitor(FormInfo, title, Logger) {SuppressMessageBox = Parameters.Quiet};
		}

		private string GetAppropriateWaitTitle()
		{
			string title;
			// Uninstall is checked first. A missing instance means install; an older installed
			// version means upgrade; anything else means repair. Example: OldAppVersion 2.1 and
			// NewAppVersion 2.2 give "upgrades X from release 2.1". Downgrades never reach this
			// point, because ExecuteSetup rejects them before creating the monitor.
			if (Parameters.Action == SetupAction.Uninstall)
				title = string.Format("Please wait while Setup uninstalls instance {0}", Parameters.Instance.Name);
			else if (!Parameters.Instance.IsInstalled)
				title = string.Format("Please wait while Setup installs {0}", Parameters.Instance.Name);
			else if (Parameters.OldAppVersion < Parameters.NewAppVersion)
				title = string.Format("Please wait while Setup upgrades {0} from release {1}", Parameters.Instance.Name, Parameters.OldAppVersion);
			else
				title = string.Format("Please wait while Setup repairs {0}", Parameters.Instance.Name);
			return title;
		}

		private void ValidateInstall(DatabaseRuntimeInfo enterpriseRuntime, DatabaseRuntimeInfo datamartRuntime, DatabaseRuntimeInfo analyticsRuntime)
		{
			// The checks before the database query use only parameters and permissions already
			// gathered; the query at the product-version check is the first new round trip.
			if (Parameters.Instance == null)
				throw new ApplicationException("No instance was specified.");

			if (!Parameters.IsInstallCapable)
				throw new ApplicationException("Cannot execute Setup from here.  Please use Add/Remove Programs in Control Panel.");

			if (PriorUninstallRebootRequired)
				throw new ApplicationException("Please reboot your system to complete prior uninstall operation before installing a new instance.");

			if (Database.IsSystem(Parameters.Datamart.DbName))
				throw new ApplicationException("Setup cannot install into a system database.  Please pick another database or create a new one.");

			// Creating a new datamart database needs create permission; an existing database does
			// not.
			if (!datamartRuntime.DatabaseExists() && !datamartRuntime.Permissions.CanCreateDatabase)
				throw new ApplicationException("Your Datamart SQL Server permissions prevent you from creating a new database.  Please specify different SQL Server credentials or pick an existing database.");

			// Secure users are created only when no existing user is configured, so only then are
			// the permissions checked.
			if (!Parameters.UseExistingUser && !CanInstallSecureUser(enterpriseRuntime.Permissions))
				throw new ApplicationException("Your Enterprise SQL Server permissions prevent you from creating a new database user.  Please specify different SQL Server credentials or pick another database.");

			if (!Parameters.UseExistingUser && !CanInstallSecureUser(datamartRuntime.Permissions))
				throw new ApplicationException("Your Datamart SQL Server permissions prevent you from creating a new database user.  Please specify different SQL Server credentials or pick another database.");

			// Reads the product marker and version stored in the enterprise database over a fresh
			// connection.
			Database.DatabaseProductVersion existing = Database.GetDatabaseProductVersion(Parameters.Enterprise.DbName, enterpriseRuntime.GetNewConnection());

			if (existing.Product != Constants.Enterprise && existing.Product != Constants.Ultimate)
				throw new ApplicationException("Setup cannot use Agility Team Edition database.  Please pick another database.");

			// The new application version must share major and minor numbers with the version
			// stored in the enterprise database.
			if (!Parameters.NewAppVersion.HasSameMajorMinorAs(existing.Version))
				throw new ApplicationException("This version of Agility Datamart Loader is not compatible with the specified Agility Enterprise database.  Please pick another database.");

			if (!datamartRuntime.Permissions.CanExecuteDDL)
				throw new ApplicationException("Your Datamart SQL Server permissions prevent you from changing database structure.  Please specify different SQL Server credentials or pick another database.");

			ValidateAnalyticsDatabase(analyticsRuntime);
		}

		private void ValidateAnalyticsDatabase(DatabaseRuntimeInfo analyticsRuntime)
		{
			// Only an existing analytics database is checked; a new one is created later by the
			// install sequence.
			if (Parameters.IntegrateAnalytics && analyticsRuntime.DatabaseExists())
			{
				// A null product is treated as analytics, so an existing database with no product
				// marker passes.
				if ((analyticsRuntime.ProductVersion().Product ?? Constants.Analytics) != Constants.Analytics)
					throw new ApplicationException(string.Format("{0} is not a Agility Analytics database.  Please pick another database.", analyticsRuntime.DbName));
			}
		}

		private void ValidateUninstall(DatabaseRuntimeInfo datamartRuntime)
		{
			if (Parameters.Instance == null)
				throw new ApplicationException("No instance was specified.");

			if (!Parameters.Instance.IsInstalled)
				throw new ApplicationException(string.Format("No instance '{0}' is installed.", Parameters.Instance.Name));

			// Dropping the datamart database requires the same permission as creating it.
			if (Parameters.DeleteDatabase && !datamartRuntime.Permissions.CanCreateDatabase)
				throw new ApplicationException("Your SQL Server permissions prevent you from deleting the database.  Please specify different SQL Server credentials.");
		}

		public void ExecuteSetup(DatabaseRuntimeInfo enterpriseRuntime, DatabaseRuntimeInfo datamartRuntime, DatabaseRuntimeInfo analyticsRuntime)
		{
			// The uninstall branch always returns, so the downgrade check and ValidateInstall run
			// only for install, upgrade and repair.
			if (Parameters.Action == SetupAction.Uninstall)
			{
				ValidateUninstall(datamartRuntime);

				// All connections are opened before any step runs and are disposed in reverse
				// order afterwards. The analytics connection is null when analytics is not
				// integrated, and a using block accepts null.
				using (var monitor = GetProgressMonitor())
				using (IDisposable enterpriseConnection = enterpriseRuntime.GetNewConnection())
				using (IDisposable datamartConnection = datamartRuntime.GetNewConnection())
				using (IDisposable analyticsConnection = Parameters.IntegrateAnalytics ? analyticsRuntime.GetNewConnection() : null)
				{
					UninstallSequence seq = new UninstallSequence();

					if (!Parameters.UseExistingUser)
					{
						// NOTE: only uninstall the secure users if they are known to have been installed
						if (Parameters.Enterprise.IsSecureUserInstalled)
							seq.Add(new RemoveSecureUser(Parameters.Enterprise.SecureUser, Parameters.Enterprise.DbName, enterpriseConnection));

						if (Parameters.Datamart.IsSecureUserInstalled)
							seq.Add(new RemoveSecureUser(Parameters.Datamart.SecureUser, Parameters.Datamart.DbName, datamartConnection));

						if (Parameters.Analytics.IsSecureUserInstalled)
							seq.Add(new RemoveSecureUser(Parameters.Analytics.SecureUser, Parameters.Analytics.DbName, analyticsConnection));

						// The database is deleted only inside this block, so with UseExistingUser
						// set, DeleteDatabase has no effect.
						if (Parameters.DeleteDatabase)
							seq.Add(new UninstallDatabase(Parameters.Datamart.DbName, datamartConnection));
					}

					// Every uninstall removes the instance folder, its registry key and the
					// Add/Remove Programs entry.
					seq.Add(new UninstallFolder(Parameters.InstanceDir));
					seq.Add(new UninstallReg(Parameters.Instance.Key));
					seq.Add(new UninstallArp(Parameters.SetupDir));

					// Runs right away on the open connections, before any sequence step, and is
					// not part of the transacted steps.
					Database.ShakeDatabase(Parameters.Datamart.DbName, datamartConnection);

					if (Parameters.IntegrateAnalytics)
						Database.ShakeDatabase(Parameters.Analytics.DbName, analyticsConnection);

					// The monitor is sized to the exact number of steps before they run.
					monitor.PrepareSteps(seq.StepCount);
					seq.ExecuteTransacted(monitor);

					return;
				}
			}

			// Only installed instances are compared, so equal versions fall through as a repair.
			if (Parameters.Instance.IsInstalled && Parameters.OldAppVersion > Parameters.NewAppVersion)
				throw new ApplicationException(string.Format("Downgrade from version {0} to {1} is not supported.", Parameters.OldAppVersion, Parameters.NewAppVersion));

			ValidateInstall(enterpriseRuntime, datamartRuntime, analyticsRuntime);


			// Collects rewrites for the instance's user configuration. It is filled only on a
			// fresh install with an existing user and applied by FixupUserConfig as the last step
			// when it is not empty.
			IDictionary userConfigUpgradeMappings = new ListDictionary();

			// BEGIN Main Install / Upgrade Section

			using (var monitor = GetProgressMonitor())
			using (IDisposable enterpriseConnection = enterpriseRuntime.GetNewConnection())
			using (IDisposable datamartConnection = datamartRuntime.GetNewConnection())
			using (IDisposable analyticsConnection = Parameters.IntegrateAnalytics ? analyticsRuntime.GetNewConnection() : null)
			{
				// Steps run in the order they are added. Files, registry values and database
				// parameters come before the databases are built and the config files are
				// rewritten.
				var seq = new InstallSequence("Setup");

				// The flag is true when no other instance is installed yet.
				seq.Add(new InstallArp(Parameters.SetupDir, !Parameters.InstalledInstances.Any()));
				seq.Add(new InstallReg(Parameters.Instance.Key, "Version", Parameters.NewAppVersion.ToString()));
				seq.Add(new InstallReg(Parameters.Instance.Key, "IntegrateAnalytics", Parameters.IntegrateAnalytics));
				seq.Add(new InstallReg(Parameters.Instance.Key, "UseExistingUser", Parameters.UseExistingUser));

				seq.Add(new InstallDatamartLoader(Parameters.AppSourceDir, Parameters.InstanceDir, Parameters.Instance.Name, Parameters.Instance.Key));
				seq.Add(new SaveDatabaseParms(Parameters.Enterprise, Parameters.Instance.Key));

				Credentials secureEnterpriseConnectionStringUser = null;
				if (Parameters.UseExistingUser)
				{
					// These literal placeholder names go into the enterprise connection string
					// instead of real credentials; they are not empty, so ConnectionString writes
					// them as User ID and Password.
					secureEnterpriseConnectionStringUser = new Credentials(
						"{ElviRaDbUser}",
						"{ElviRaDbPassword}");

					if (Parameters.Action == SetupAction.Install)
						userConfigUpgradeMappings.Add(
							"//appSettings/add[@key='EnterpriseConnectionString']/@value",
							GetExistingUserConnectionString(Parameters.Enterprise));
				}
				else
				{
					// The new generated user is installed before the old one is removed, so an
					// upgrade never leaves the database without a secure user in between.
					secureEnterpriseConnectionStringUser = new CredentialsGenerator(Constants.AppName).New();

					seq.Add(new InstallEnterpriseSecureUser(Parameters.Instance.Key, Parameters.Enterprise.DbName, enterpriseConnection, secureEnterpriseConnectionStringUser));
					if (Parameters.Instance.IsInstalled && Parameters.Enterprise.IsSecureUserInstalled)
						seq.Add(new RemoveSecureUser(Parameters.Enterprise.SecureUser, Parameters.Enterprise.DbName, enterpriseConnection));
				}

				// Built while the sequence is assembled, not when it runs; the string depends only
				// on the parameters and the chosen credentials.
				string enterpriseConnString = ConnectionString(
					Parameters.Enterprise,
					secureEnterpriseConnectionStringUser,
					Parameters.Instance.Name);

				seq.Add(new SaveDatabaseParms(Parameters.Datamart, Parameters.Instance.Key));
				// Whether the database exists is checked now, when steps are added, so the create
				// step is queued only for a database missing at that moment.
				if (!datamartRuntime.DatabaseExists())
					seq.Add(new CreateDatabase(Parameters.Datamart.DbServer, Parameters.Datamart.DbName, datamartConnection));

				Credentials secureUser = null;
				if (Parameters.UseExistingUser)
				{
					secureUser = new Credentials(Parameters.Datamart.WebAppDbParameters.WebAppDbUser, Parameters.Datamart.WebAppDbParameters.WebAppDbPassword);
					if (Parameters.Action == SetupAction.Install)
						userConfigUpgradeMappings.Add("//appSettings/add[@key='DatamartConnectionString']/@value", GetExistingUserConnectionString(Parameters.Datamart));
				}
				else
				{
					secureUser = new CredentialsGenerator(Constants.AppName).New();
					seq.Add(new InstallDatamartSecureUser(Parameters.Instance.Key, Parameters.Datamart.DbName, datamartConnection, secureUser));
				}

				// Options are set on a database this run creates, or on an existing one when alter
				// permission is held.
				if (!datamartRuntime.DatabaseExists() || datamartRuntime.Permissions.CanAlterDatabase)
					seq.Add(new SetDatabaseOptions(Parameters.Datamart.DbName, datamartConnection));

				string connectionString = ConnectionString(Parameters.Datamart, secureUser, Parameters.Instance.Name);

				seq.Add(new BuildDatabase(Parameters.DatamartSqlSource, Parameters.Datamart.DbName, datamartConnection, true));

				seq.Add(new SaveDatabaseVersionInfo(Parameters.Datamart.DbName,
					datamartConnection,
					Parameters.NewAppVersion,
					Constants.Datamart));

				// The old datamart user is removed only after the new one is installed, the schema
				// is built and the version is saved.
				if (!Parameters.UseExistingUser && Parameters.Instance.IsInstalled && Parameters.Datamart.IsSecureUserInstalled)
					seq.Add(new RemoveSecureUser(Parameters.Datamart.SecureUser, Parameters.Datamart.DbName, datamartConnection));

				string analyticsConnectionString = null;
				if (Parameters.IntegrateAnalytics)
				{
					seq.Add(new SaveDatabaseParms(Parameters.Analytics, Parameters.Instance.Key));

					if (!analyticsRuntime.DatabaseExists())
						seq.Add(new CreateDatabase(Parameters.Analytics.DbServer, Parameters.Analytics.DbName, analyticsConnection));

					// Analytics credentials come from one of three places: the web app user on a
					// fresh install with an existing user, the instance's user configuration on
					// upgrade or repair with an existing user, or newly generated credentials
					// otherwise.
					Credentials secureAnalyticsConnectionStringUser = null;
					if (Parameters.UseExistingUser)
					{
						if (Parameters.Action == SetupAction.Install)
						{
							secureAnalyticsConnectionStringUser = new Credentials(Parameters.Analytics.WebAppDbParameters.WebAppDbUser, Parameters.Analytics.WebAppDbParameters.WebAppDbPassword);
							userConfigUpgradeMappings.Add("//appSettings/add[@key='AnalyticsConnectionString']/@value", GetExistingUserConnectionString(Parameters.Analytics));
						}
						else
						{
							UserConfigHandler userConfigs = new UserConfigHandler(Parameters.InstanceDir);
							secureAnalyticsConnectionStringUser = userConfigs.MetaCredentials;
						}
					}
					else
					{
						secureAnalyticsConnectionStringUser = new CredentialsGenerator(Constants.AppName).New();
						seq.Add(new InstallAnalyticsSecureUser(Parameters.Instance.Key, Parameters.Analytics.DbName, analyticsConnection, secureAnalyticsConnectionStringUser));
					}

					seq.Add(new BuildDatabase(Parameters.AnalyticsSqlSource, Parameters.Analytics.DbName, analyticsConnection, false));

					seq.Add(new SaveDatamartDatabaseInfo(Parameters.Analytics.DbName, analyticsConnection, Parameters.Datamart.DbServer, Parameters.Datamart.DbName));

					if (!Parameters.UseExistingUser && Parameters.Instance.IsInstalled && Parameters.Analytics.IsSecureUserInstalled)
						seq.Add(new RemoveSecureUser(Parameters.Analytics.SecureUser, Parameters.Analytics.DbName, analyticsConnection));

					analyticsConnectionString = ConnectionString(Parameters.Analytics, secureAnalyticsConnectionStringUser, Parameters.Instance.Name);

					// An empty user name means Windows authentication. "." is then written for the
					// user and password, and the SSPI attribute is added below.
					bool integratedSecurity = StringExtensions.IsNullOrEmpty(secureAnalyticsConnectionStringUser.UserName);
					IDictionary metadataSettings = new ListDictionary
					{
						{"//Connection[@ID='ahMetadata']/@Label", "ahMetadata"},
						{"//Connection[@ID='ahMetadata']/@ahDBType", "SQLSERVER"},
						{"//Connection[@ID='ahMetadata']/@SqlServer", Parameters.Analytics.DbServer},
						{"//Connection[@ID='ahMetadata']/@SqlServerDatabase", Parameters.Analytics.DbName},
						{"//Connection[@ID='ahMetadata']/@SqlServerUser", integratedSecurity ? "." : secureAnalyticsConnectionStringUser.UserName},
						{"//Connection[@ID='ahMetadata']/@SqlServerPassword", integratedSecurity ? "." : secureAnalyticsConnectionStringUser.Password}
					};
					if (integratedSecurity)
						metadataSettings.Add("//Connection[@ID='ahMetadata']/SqlServerParams/@Integrated_Security", "SSPI");

					// Rewrites the analytics metadata connection in _Definitions\_Settings.lgx
					// inside the instance folder.
					seq.Add(new ModifyXmlFile(Path.Combine(Parameters.InstanceDir, "_Definitions", "_Settings.lgx"), metadataSettings));
				}

				// AnalyticsConnectionString stays null when analytics is not integrated.
				IDictionary appRootSettings = new ListDictionary
				{
					{"//appSettings/add[@key='EnterpriseConnectionString']/@value", enterpriseConnString},
					{"//appSettings/add[@key='DatamartConnectionString']/@value", connectionString},
					{"//appSettings/add[@key='AnalyticsConnectionString']/@value", analyticsConnectionString},
					{"//log4net/root/level/@value", "INFO"}
				};

				seq.Add(new ModifyXmlFile(Path.Combine(Parameters.InstanceDir, Constants.AppKeyFileName + ".config"), appRootSettings));
				if (userConfigUpgradeMappings.Count > 0)
					seq.Add(new FixupUserConfig(Parameters.InstanceDir, userConfigUpgradeMappings));

				// One extra step is reserved and advanced by StepForward after the sequence
				// finishes. For example, 20 steps prepare 21, so the bar reaches its end only
				// after all steps succeed.
				monitor.PrepareSteps(seq.StepCount + 1);
				seq.ExecuteTransacted(monitor);

				monitor.StepForward();

				return;
			}
		}

		private string ConnectionString(DatabaseParameters databaseParameters, Credentials secureUser, string instanceName)
		{
			// The application name carries the instance name; the connection also uses an
			// 80-second timeout, pooling, and no enlistment in ambient transactions.
			var sqlCsb = new SqlConnectionStringBuilder
			{
				{"Application Name", string.Format("Agility Datamart Loader ({0})", instanceName) },
				{"Server", databaseParameters.DbServer },
				{"Database", databaseParameters.DbName },
				{"Connect Timeout", 80 },
				{"Pooling", true },
				{"Enlist", false }
			};

			// A null or empty user name selects integrated security and leaves out User ID and
			// Password; any other name, including a placeholder, is written as SQL credentials.
			if (StringExtensions.IsNullOrEmpty(secureUser.UserName))
			{
				sqlCsb.IntegratedSecurity = true;
			}
			else
			{
				sqlCsb.Add("User ID", secureUser.UserName);
				sqlCsb.Add("Password", secureUser.Password);
			}

			return sqlCsb.ToString();
		}

		private string GetExistingUserConnectionString(DatabaseParameters parameters)
		{
			// Uses the web app user and password stored for that database, plus the current
			// instance name.
			return ConnectionString(
				parameters,
				new Credentials(
					parameters.WebAppDbParameters.WebAppDbUser,
					parameters.WebAppDbParameters.WebAppDbPassword),
				Parameters.Instance.Name);
		}
	}
}
