/*
 * Entry point of the setup program. It holds a named mutex so only one copy runs, logs details
 * about the setup and the environment, and shows the wizard unless Quiet is set. It then checks
 * the requested action against the instance's current state and runs an install, upgrade,
 * uninstall or shared-static deployment as transacted action sequences. For install and upgrade,
 * the actions are queued one after another into a single InstallSequence, and an XPath-to-value
 * dictionary gathers web.config changes from several steps. The exit code is 0 on success, 1 when
 * the wizard is cancelled, 2 when the commit phase ends with errors and 3 for any other failure.
 */
using System;
using System.IO;
using System.Threading;
using ElviRa.Utility.Extensions;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics;
using Microsoft.Win32;
using System.Configuration;
using System.Xml;
using ElviRa.Setup;
using ElviRa.Setup.Utility;
using ElviRa.Setup.Wizard;
using ElviRa.Setup.Install;
using ElviRa.Setup.Progress;
using Setup.Configuration;


namespace Setup {
	/// <summary>
	/// Properties used here but not declared here, such as Instance, DoInstall, Connection and
	/// FormInfo, are reached unqualified as static members of EnterpriseSetupBase.
	/// </summary>
	class Global : EnterpriseSetupBase {

		/// <summary>
		/// Serves as the caption of message boxes and as the name of the top-level wizard and
		/// install sequences.
		/// </summary>
		public static readonly string SetupAppName = "Setup";
		/// <summary>
		/// One shared context object is passed to the wizard pages, the connection logging and the
		/// uninstall ARP action, so they all read and write the same settings.
		/// </summary>
		static readonly ISetupContext Ctx = new EnterpriseSetupContext();

		/// <summary>
		/// Registered once per process. Any exception that no catch in Main handles is shown in a
		/// message box. If the runtime is terminating, the process exits with code 1, the same code
		/// a cancelled wizard returns.
		/// </summary>
		static Global() {
			AppDomain.CurrentDomain.UnhandledException +=
				delegate(object sender, UnhandledExceptionEventArgs args) {
					MessageBox.Show(args.ExceptionObject.ToString(), SetupAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					if (args.IsTerminating)
						Environment.Exit(1);
				};
		}

		[STAThread]
		static int Main() {
			// Sets the default timeout, five seconds here, for Regex instances created without an
			// explicit timeout anywhere in this AppDomain.
			AppDomain.CurrentDomain.SetData("REGEX_DEFAULT_MATCH_TIMEOUT", TimeSpan.FromSeconds(5));
			Application.EnableVisualStyles();
			InstanceChanged += OnInstanceChanged;

			// Makes relative paths resolve against the folder holding the executable rather than
			// the folder the program was launched from.
			Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));

			using (Logger logger = new Logger(LogFilename)) {
				bool createdNew;
				// createdNew is false when another process already owns a mutex named UniqueId.
				// Disposing the handle at the end of this block frees the name for the next run.
				using (new Mutex(true, UniqueId, out createdNew)) {

					try {

						// This throw lands in the general catch below, so a second copy returns 3
						// before the log is opened.
						if (!createdNew)
							throw new ApplicationException("Another copy of Setup is already running; this copy will terminate.");

						logger.Open();
						LogSetupInfo(logger);
						LogEnvironment(logger);

						ValidateIIS(SetupAppName);
						LoadParameters(Ctx);
						if (!Quiet) {
							using (logger.Section("Launch wizard")) {
								Sequence wizard = BuildWizard();
								// Execute returns false when the user cancels. Nothing has been
								// installed at this point, so the program just logs and returns 1.
								if (!wizard.Execute()) {
									logger.WriteLine("Setup was cancelled by the user.");
									return 1;
								}
							}
						}

						LogInstallInfo(logger);

						// A shared-static deployment is a separate mode. It runs only when the
						// command line has no value under the null key and returns 0 without any
						// of the instance checks below.
						if (IsDeploySharedStatic) {
							if (CommandLine[null] == null)
								ExecuteInstallSharedStatic(logger);
							else
								throw new ApplicationException(string.Format("Cannot install: instance {0} and Deploy Shared Staic at the same time.", Instance));
							return 0;
						}

						// The checks run in this order, and the first one that fails throws:
						// environment, instance existence for each action, product downgrade, then
						// root or upgrade path.
						if (DoInstall || DoUpgrade) {
							ValidateEnvironment(logger, ServerInfo, SetupAppName);
						}
						if (DoInstall && IsInstanceInstalled)
							throw new ApplicationException(string.Format("Cannot install: instance {0} already exists.", Instance));
						if (DoUpgrade && !IsInstanceInstalled)
							throw new ApplicationException(string.Format("Cannot upgrade: instance {0} does not exist.", Instance));
						if (DoUninstall && !IsInstanceInstalled)
							throw new ApplicationException(string.Format("Cannot uninstall: instance {0} does not exist.", Instance));
						if (DoUpgrade && IsProductSwitch && !NewProduct.CanUpgradeFrom(OldProduct))
							throw new ApplicationException(string.Format("Cannot downgrade instance {0} from {1} to {2}.", Instance, OldProduct, NewProduct));
						if (DoUpgrade) {
							ValidateUpgradePath(WebApp, RootDeployment, WebSiteRootPath);
						}
						if (DoInstall) {
							ValidateRootPath(RootDeployment, WebSiteRootPath);
						}

						ExecuteSetup(logger);

						logger.WriteLine("SETUP COMPLETED");

					} catch (CommitPhaseErrors e) {

						HandleNonReversibleError(logger, e);
						return 2;

					} catch (Exception e) {

						string msg = GetFullExceptionMessage(e);
						logger.Write("SETUP FAILED", e);
						// The log is closed before the error form opens, because the form shows
						// the path of the log file to the user.
						logger.Close();
						if (!Quiet) {
							ElviRa.Setup.Wizard.ErrorForm form = new ElviRa.Setup.Wizard.ErrorForm(FormInfo);
							form.ErrorMessage = msg;
							form.LogFilePath = LogFilename;
							form.SetButtons(false);
							form.ShowDialog();
						}
						Console.Error.WriteLine(msg);
						return 3;
					}

					if (!Quiet) {
						MessageBox.Show("Setup Completed Successfully",
										"Setup Succeeded",
										MessageBoxButtons.OK,
										MessageBoxIcon.Information
						);
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// The content goes into a folder named after the new release under DeploySharedStatic. For
		/// example, "static" and release 1.2 give "static/1.2". For a root deployment the
		/// application path is "/" in place of WebApp.
		/// </summary>
		static void ExecuteInstallSharedStatic(Logger logger) {
			string root = "/";

			using (DisposableProgressMonitor progress = GetProgressMonitor(logger)) {
				string sharedStaticDir = DeploySharedStatic + "/" + NewAppVersion.ToString();

				InstallSequence actions = new InstallSequence(SetupAppName);
				actions.Add(new Setup.Actions.CopySharedStaticContent(WebSource, DeploySharedStatic,
																	  WebDir, WebSite, RootDeployment ? root : WebApp,
																	  sharedStaticDir, InstalledFrameworkInfo,
																	  RootDeployment));

				// Reserves one more progress step than the sequence reports.
				progress.PrepareSteps(actions.StepCount + 1);
				actions.ExecuteTransacted(progress);
			}
		}     

		/// <summary>
		/// The pages are added in the order they appear. The three authentication pages are built
		/// without the shared context.
		/// </summary>
		static Sequence BuildWizard() {
			Sequence wizard = new Sequence(SetupAppName);
			wizard.Add(new WelcomeScreenWizard(FormInfo, Ctx));
			wizard.Add(new ActionSelectWizard(FormInfo, Ctx));
			wizard.Add(new AgreementWizard(FormInfo, Ctx));
			wizard.Add(new InstanceSelectWizard(FormInfo, Ctx));
			wizard.Add(new WebSiteSelectWizard(FormInfo, Ctx));
			wizard.Add(new InstanceNameWizard(FormInfo, Ctx));

			wizard.Add(new AuthSelectWizard(FormInfo));
			wizard.Add(new AdminUsernameWizard(FormInfo));
			wizard.Add(new AdminUsernameChangeWizard(FormInfo));

			wizard.Add(new DatabaseInfoWizard(FormInfo, Ctx));
			wizard.Add(new DatabaseNameWizard(FormInfo, Ctx));
			wizard.Add(new FeatureGuidanceWizard(FormInfo));
			wizard.Add(new DeleteDatabaseWizard(FormInfo, Ctx));
			wizard.Add(new ReadyWizard(FormInfo, Ctx));
			return wizard;
		}

		/// <summary>
		/// Logs the exception under a "completed with errors" heading and warns the user, rather
		/// than reporting a failure.
		/// </summary>
		static void HandleNonReversibleError(Logger logger, Exception e) {
			string msg = GetFullExceptionMessage(e);
			logger.Write("SETUP COMPLETED (with errors)", e);
			if (!Quiet) {
				MessageBox.Show(msg,
								"Setup Completed (but with errors)",
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning
				);
			}
			Console.Error.WriteLine(msg);
		}

		/// <summary>
		/// Walks the InnerException chain from the outer exception inward and adds each message
		/// followed by a newline. An outer "A" wrapping "B" gives "A\nB\n", and a null exception
		/// gives "".
		/// </summary>
		static string GetFullExceptionMessage(Exception e) {
			string msg = "";
			while (e != null) {
				msg += e.Message + "\n";
				e = e.InnerException;
			}
			return msg;
		}
		#region validations

		/// <summary>
		/// Checks run in order, and the first one that fails throws. The creation permissions
		/// matter only when the database does not exist yet or a new secure user is needed.
		/// </summary>
		static void ValidateInstall() {
			if (Instance == null)
				throw new ApplicationException("No instance was specified.");
			if (!IsInstallCapable)
				throw new ApplicationException("Cannot execute Setup from here.  Please use Add/Remove Programs in Control Panel.");

			if (PriorUninstallRebootRequired)
				throw new ApplicationException("Please reboot your system to complete prior uninstall operation before installing a new instance.");
			if (IsSystemDatabase(DbName))
				throw new ApplicationException("Setup cannot install into a system database.  Please pick another database or create a new one.");
			if (!DatabaseExists(DbName) && !Permissions.CanCreateDatabase)
				throw new ApplicationException("Your SQL Server permissions prevent you from creating a new database.  Please specify different SQL Server credentials or pick an existing database.");
			if (!IsUseExistingUser && !CanInstallSecureUser)
				throw new ApplicationException("Your SQL Server permissions prevent you from creating a new database user.  Please specify different SQL Server credentials or pick another database.");
			if (!Permissions.CanExecuteDDL)
				throw new ApplicationException("Your SQL Server permissions prevent you from changing database structure.  Please specify different SQL Server credentials or pick another database.");

			string msg;
			if (DatabaseExists(DbName) && !CanUpgradeDatabase(DbName, out msg))
				throw new ApplicationException(msg);
			// The key is tested before the (int) cast, so a missing entry produces a specific
			// message. The cast throws InvalidCastException if the stored value is not a boxed
			// int.
			if (!ServerInfo.Contains("IsFulltextInstalled"))
				throw new ApplicationException("Unable to determine whether SQL Server Full-Text Search Service is installed.  Please install SQL Server Full-Text Search Service before proceeding.");
			if ((int)ServerInfo["IsFulltextInstalled"] != 1)
				throw new ApplicationException("Please install SQL Server Full-Text Search Service before proceeding.");
			if (IsIntegratedAuth && !CanInstallIntegratedAuth)
				throw new ApplicationException("Setup cannot install the application in Windows Integrated authentication mode.  Please install Windows Authentication component of IIS 7.");
		}

		/// <summary>
		/// Dropping the database is gated on the same permission that allows creating one.
		/// </summary>
		static void ValidateUninstall() {
			if (Instance == null)
				throw new ApplicationException("No instance was specified.");
			if (!IsInstanceInstalled)
				throw new ApplicationException(String.Format("No instance '{0}' is installed.", Instance));
			if (DeleteDatabase && !Permissions.CanCreateDatabase)
				throw new ApplicationException("Your SQL Server permissions prevent you from deleting the database.  Please specify different SQL Server credentials.");
		}

		#endregion

		#region logging

		/// <summary>
		/// The old release is logged for upgrades and uninstalls, the new release for installs and
		/// upgrades, and the admin username only in integrated mode.
		/// </summary>
		static void LogInstallInfo(Logger logger) {
			using (logger.Section("Installation Information")) {
				logger.WriteLine("Install? " + DoInstall);
				logger.WriteLine("Upgrade? " + DoUpgrade);
				logger.WriteLine("Uninstall? " + DoUninstall);
				if (!DoInstall)
					logger.WriteLine("Old Release: " + OldAppVersion);
				if (!DoUninstall)
					logger.WriteLine("New Release: " + NewAppVersion);
				if (DoUninstall)
					logger.WriteLine("Delete Database? " + DeleteDatabase);
				if (IsProductSwitch)
					logger.WriteLine("Old Product: " + OldProduct);
				logger.WriteLine("New Product: " + NewProduct);
				logger.WriteLine("Edition: " + EditionKey);
				logger.WriteLine("AuthMode: " + AuthKey);
				logger.WriteLine("AuthMode Switch? " + IsAuthModeSwitch);
				if (IsIntegratedAuth) {
					logger.WriteLine("Update Admin Username? " + UpdateAdminUsername);
					logger.WriteLine("Admin Username: " + AdminUsername);
				}
				logger.WriteLine("Shared Static: " + SharedStatic);
				logger.WriteLine("UseExistingUser? " + IsUseExistingUser);
			}
		}

		#endregion

		#region steps

		/// <summary>
		/// Uninstall skips the release checks. Unless ForceDowngrade is set, an existing instance
		/// older than MinimumUpgradeFromVersion, or newer than the release being installed, is
		/// rejected before any action is built.
		/// </summary>
		public static void ExecuteSetup(Logger logger) {
			if (DoUninstall) {
				ExecuteUninstall(logger);
				return;
			}
			// else

			if (!ForceDowngrade)
				if (IsInstanceInstalled && OldAppVersion < MinimumUpgradeFromVersion)
					throw new ApplicationException(String.Format("Upgrade from release {0} is not supported.  Please first upgrade to at least release {1}.", OldAppVersion, MinimumUpgradeFromVersion));
				else if (IsInstanceInstalled && OldAppVersion > NewAppVersion)
					throw new ApplicationException(String.Format("Downgrade from release {0} to {1} is not supported.", OldAppVersion, NewAppVersion));

			ExecuteInstallOrUpgrade(logger);
		}

		/// <summary>
		/// ShakeDatabase runs right away, outside the transacted sequence, once all actions have
		/// been queued. The secure user is removed before the optional database drop, and the ARP
		/// entry is removed last.
		/// </summary>
		static void ExecuteUninstall(Logger logger) {
			LogConnectionInfo(logger, Ctx);
			LogServerInfo(logger, ServerInfo);

			ValidateUninstall();
			using (DisposableProgressMonitor progress = GetProgressMonitor(logger)) {
				UninstallSequence actions = new UninstallSequence();
				actions.Add(new UninstallVirtualDir(WebSiteRootPath, WebApp));
				actions.Add(new StopWebApp(WebDir, WebApp));
				if (IsSecureUserInstalled)
					actions.Add(new RemoveSecureUser(DbName, InstanceKey, Connection));
				if (DeleteDatabase)
					actions.Add(new UninstallDatabase(DbName, Connection));
				actions.Add(new UninstallFolder(WebDir));
				actions.Add(new UninstallReg(InstanceKey));
				actions.Add(new UninstallReg(OldAppVersion.VersionKey(), Instance));
				actions.Add(new Setup.Actions.RetireVersion(OldAppVersion));

				actions.Add(new UninstallArp(UninstallKey, SetupDir, Ctx));

				ElviRa.Setup.Utility.Database.ShakeDatabase(DbName, Connection);

				progress.PrepareSteps(actions.StepCount);
				actions.ExecuteTransacted(progress);
			}
		}

		/// <summary>
		/// The config dictionary maps XPath expressions in web.config to values. OrderedDictionary
		/// keeps entries in the order they are added, and Add throws ArgumentException on a
		/// repeated key, so an edition fixup cannot reuse an XPath already set here.
		/// </summary>
		static void ExecuteInstallOrUpgrade(Logger logger) {
			LogConnectionInfo(logger, Ctx);
			LogServerInfo(logger, ServerInfo);

			ValidateInstall();
			using (DisposableProgressMonitor progress = GetProgressMonitor(logger)) {
				IDictionary config = new OrderedDictionary();
				config.Add("//appSettings/add[@key='Version']/@value", NewAppVersion.ToString());
				config.Add("//appSettings/add[@key='Hosted']/@value", IsHosted.ToString());
				if (IsHosted)
					config.Add("/configuration/system.web/httpCookies/@requireSSL", "true");

				InstallSequence actions = new InstallSequence(SetupAppName);
				actions.Add(new InstallArp(UninstallKey, SetupDir, "ElviRa", Ctx));
				actions.Add(new InstallReg(OldAppVersion.VersionKey(), Instance, null, null));
				actions.Add(new InstallReg(NewAppVersion.VersionKey(), Instance, "", null));
				actions.Add(new InstallReg(NewAppVersion.SetupKey(), "ProgramFiles", ProgramFiles, null));
				actions.Add(new InstallReg(InstanceKey, "Version", NewAppVersion.ToString(), null));
				actions.Add(new InstallReg(InstanceKey, "Product", NewProduct.Name, null));
				actions.Add(new InstallReg(InstanceKey, "Edition", EditionKey, null));
				actions.Add(new InstallReg(InstanceKey, "AuthMode", AuthKey, null));
				if (UpdateAdminUsername) 
					actions.Add(new InstallReg(InstanceKey, "AdminUsername", AdminUsername, null));

				const string root = "/";
				// Has the IIS binding form ip:port:host, so HostName "intranet" gives
				// "*:80:intranet".
				string host = string.Format("*:80:{0}", HostName); // hostHeaderString
				actions.Add(new Setup.Actions.InstallWeb(WebSource, WebDir, WebSiteRootPath, RootDeployment ? root : WebApp,
                        InstanceKey, SharedStatic, InstalledFrameworkInfo, Protocol, host, RootDeployment));
				actions.Add(new Setup.Actions.InstallSharedStaticContent(WebSource, WebDir, WebSite,
						RootDeployment ? root : WebApp, InstanceKey, SharedStatic, InstalledFrameworkInfo, config,
						RootDeployment));
                actions.Add(new CommitIISConfigChanges());

				// trial license added to web\document root, if not installing with Hosted edition
				if (DoInstall && !IsHosted)
					actions.Add(new Setup.Actions.InstallTrialLicense(WebDir));

				// The same config instance passed here keeps gaining entries after these actions
				// are constructed, such as the connection string, edition fixups and ELMAH
				// settings.
				actions.Add(new Setup.Actions.GenerateSigningKey(InstanceKey, config, CommandLine["SigningKey"]));
				actions.Add(new Setup.Actions.GenerateInstanceId(InstanceKey, config));
				actions.Add(new SaveDatabaseParms(DbServer, DbName, DbUser, InstanceKey));

				if (!DatabaseExists(DbName))
					actions.Add(new CreateDatabase(DbServer, DbName, Connection));

				actions.Add(new InstallReg(InstanceKey, "UseExistingUser", IsUseExistingUser.ToString(CultureInfo.InvariantCulture), null));
				// The user action's constructor fills connStr through an out parameter, so the
				// connection string exists while the sequence is still being built and can go into
				// config below.
				string connStr;
				if (IsUseExistingUser) {
					actions.Add(new InstallExistingUser(Instance, DbServer, DbName, InstanceKey, out connStr));
				} else {
					actions.Add(new InstallSecureUser(Instance, DbServer, DbName, InstanceKey, out connStr, Connection));
				}
				config.Add("//appSettings/add[@key='ConnectionString']/@value", connStr);

				// Database options are set on a newly created database, or on an existing one only
				// when the credentials may alter it.
				if (!DatabaseExists(DbName) || Permissions.CanAlterDatabase)
					actions.Add(new SetDatabaseOptions(DbName, Connection));

				actions.Add(MakeDatabaseUpgrade());

				// This sequence is added empty here, and ConfigureAuth fills it later. Its place
				// in the list makes the admin-rename SQL run after the database upgrade.
				InstallSequence configureAdminUsername = new InstallSequence("Update Administrator Username");
				actions.Add(configureAdminUsername);

				if (IsInstanceInstalled && IsSecureUserInstalled)
					actions.Add(new RemoveSecureUser(DbName, InstanceKey, Connection));

				actions.Add(new SaveDatabaseVersionInfo(DbName, Connection, NewAppVersion, NewProduct.Name));
				actions.Add(new SaveSmtpInfo(DbName, Connection, SmtpFromAddress, SmtpHostName));
				actions.Add(new SaveServerInfo(DbName, Connection, ServerBaseUrl));
				actions.Add(new SaveInnovationsInfo(DbName, Connection, InnovationsUrl, InnovationsSecret));
				actions.Add(new SaveAnalyticsIntegrationInfo(DbName, Connection, AnalyticsUrl, AnalyticsSigningKey));
				actions.Add(new SaveFeatureGuidanceInfo(DbName, Connection, FeatureGuidanceEnabled));

				if (EstimablyServerUrlProvided) {
					config.Add("//appSettings/add[@key='EstimablyServerUrl']/@value", EstimablyServerUrl);
					actions.Add(new InstallReg(InstanceKey, "EstimablyServerUrl", EstimablyServerUrl, null));
				}

				string products = NewProduct.Name;
				// The condition is a delegate, so upgrade mode and database existence are checked
				// whenever the action invokes it, not while the list is being built.
				actions.Add(new MarkLandingPageAsCompleted(DbName, Connection, products ,
					() => Ctx.DoUpgrade || Ctx.DatabaseExists(Ctx.DbName)));

				if (Edition != null)
					actions.Add(new SaveMethodology(DbName, Connection, Edition.Key));

				// When no edition is chosen, the first edition's fixups are used. Fixups for
				// web.config join the config dictionary, and each other file gets its own
				// ModifyXmlFile under WebDir.
				foreach (Setup.Configuration.Fixups xml in Edition ?? Editions[0]) {
					if (xml.Filename.EqualsIgnoringCase("web.config")) {
						foreach (Fixup fixup in xml) {
							config.Add(fixup.XPath, fixup.Value);
						}
					} else {
						ModifyXmlFile modify = new ModifyXmlFile(Path.Combine(WebDir, xml.Filename));
						foreach (Fixup fixup in xml) {
							modify.Add(fixup.XPath, fixup.Value);
						}
						actions.Add(modify);
					}
				}

				// The "if not exists" guard keeps a rerun from inserting a duplicate SystemConfig
				// row. The CommitStream row below depends on IsDatabasePristine, which is
				// evaluated now, before any action runs.
				if (DoInstall)
					actions.Add(new InstallSql(@"if not exists(select * from dbo.SystemConfig where Name = 'TeamWorkspaces.Enabled') insert dbo.SystemConfig(Name, Value) values('TeamWorkspaces.Enabled', 'true')", Connection, DbName));
				if (IsDatabasePristine())
					actions.Add(new InstallSql(@"if not exists(select * from dbo.SystemConfig where Name = 'CommitStream.Enabled') insert dbo.SystemConfig values('CommitStream.Enabled', 'false')", Connection, DbName));

				// ELMAH and the web.config fixup use the site root path for a root deployment, and
				// the application path otherwise.
				string applicationRoot = RootDeployment ? WebSiteRootPath : WebApp;
				if (IsHosted)
					actions.Add(new InstallElmah(config, applicationRoot, ElmahDbServer, ElmahDbName, ElmahDbUserName, ElmahDbPassword));
				else
					actions.Add(new InstallElmah(config, applicationRoot, ExceptionsFolder));

				FixupWebConfig webconfig = new FixupWebConfig(WebDir, config, applicationRoot);
				actions.Add(webconfig);

				actions.Add(new UpdateRegistry());
				actions.Add(new Setup.Actions.InstallOptimizations(NewAppVersion, MyProgramFilesDir, WebSource, WebDir, config, DoSymlink, DoGac, DoNgen));
				actions.Add(new Setup.Actions.RetireVersion(OldAppVersion));


				// Adds the authentication mode to webconfig and the optional admin rename to
				// configureAdminUsername. Both objects are already in the action list, so they
				// keep their earlier positions.
				ConfigureAuth(configureAdminUsername, webconfig);

				actions.Add(new Setup.Actions.PostTransactionSequence(DbName, Connection, IsHosted, DbUpgradeCondition));
				// Runs only after every action has been added, so the step count covers the whole
				// sequence.
				progress.PrepareSteps(actions.StepCount);

				if (DatabaseExists(DbName) && Permissions.CanAlterOfflineDatabase)
					ElviRa.Setup.Utility.Database.ShakeDatabase(DbName, Connection);

				actions.ExecuteTransacted(progress);

				// Sample data is imported only after the transacted sequence has finished, and
				// only on a fresh install.
				if (DoInstall && LoadSampleData)
					DoLoadSampleData(progress);
			}
		}

		#endregion

		#region database

		/// <summary>
		/// {0} is the admin username with its quotes already doubled. The SQL raises error 16 if
		/// another login, one whose ID is not 20, already has that name. Otherwise it renames login
		/// 20.
		/// </summary>
		const string _updateAdminUsernameSql = @"-- Assign {0} as Administrator
if exists (select * from dbo.Login where Username='{0}' and ID<>20) raiserror('Unable to set Administrator username to ''%s''. This username is already in use.',16,1,'{0}') else update dbo.Login set Username='{0}' where ID=20";


		/// <summary>
		/// Converter steps are registered in this order. The story-board conversion changes the
		/// build only when the database already exists.
		/// </summary>
		static InstallSequence MakeDatabaseUpgrade() {
			BuildDatabase build = new BuildDatabase(SqlSource, DbName, Connection);

			build.AddArbitraryDatabaseStep(new ElviRa.Setup.Install.Special.NoteToExpressionConverter(Connection));
			build.AddArbitraryDatabaseStep(new ElviRa.Setup.Install.Special.EpicTimelinePanelConverter(Connection));
			build.AddArbitraryDatabaseStep(new ElviRa.Setup.Install.Special.SavedViewConverter(Connection));
			build.AddArbitraryDatabaseStep(new ElviRa.Setup.Install.Special.SavedViewCustomColumnNameConverter(Connection));
			build.AddArbitraryDatabaseStep(new ElviRa.Setup.Install.Special.SavedViewShowClosedResolverValueConverter(Connection));
			build.AddArbitraryDatabaseStep(new ElviRa.Setup.Install.Special.SavedViewScopeConverter(Connection));
			if (DatabaseExists(DbName)) {
				new ElviRa.Setup.Install.Special.ConvertStoryBoardConfig(Connection).Modify(build);
			}

			// The whole upgrade is gated by DbUpgradeCondition. It selects the database, installs
			// the rollback infrastructure, disables full-text indexes, drops one index, runs the
			// build and finally records NewThumbprint.
			InstallSequence upgrade = new InstallSequence(
				String.Format("Database upgrade: from [{0}] to [{1}]", OldThumbprint, NewThumbprint),
				DbUpgradeCondition);
			upgrade.Add(new UseDatabase(DbName, Connection));
			upgrade.Add(new InstallRollbackInfrastructure(Connection));
			upgrade.Add(new DisableFullTextIndexes(Connection));
			upgrade.Add(new Drop_FullTextIndex_PK_String(Connection));
			upgrade.Add(build);
			// Quotes are doubled so the thumbprint stays inside the N'...' literal, and a null
			// thumbprint becomes an empty string. For example, a'b becomes N'a''b'.
			upgrade.Add(new InstallSql("create function dbo.Thumbprint() returns nvarchar(max) as begin return N'" + (NewThumbprint ?? "").Replace("'", "''") + "' end", Connection, null));
			return upgrade;
		}

		/// <summary>
		/// Yields null when ForceDbUpgrade is set, and the thumbprint comparison otherwise.
		/// </summary>
		static Func<bool> DbUpgradeCondition {
			get { return ForceDbUpgrade ? null : ThumbprintsDoNotMatch; }
		}

		/// <summary>
		/// Returns false only when both thumbprints are non-empty and equal. For example, "x" and
		/// "x" give false, while "" and "x" give true.
		/// </summary>
		static bool ThumbprintsDoNotMatch() {
			return String.IsNullOrEmpty(NewThumbprint) 
				|| String.IsNullOrEmpty(OldThumbprint) 
				|| NewThumbprint != OldThumbprint;
		}

		/// <summary>
		/// Posts the sample spreadsheet from WebDir\Data as a multipart upload to the import page
		/// of the new application. Any exception is reported as a warning, so setup continues.
		/// </summary>
		static void DoLoadSampleData(ProgressMonitor p) {
			using (p.Section("Importing Sample Data")) {
				try {
					string uri = WebSite.Url + "/" + WebApp + "/" +
						"Default.aspx?menu=ImportPage&PrimaryScopeContext=Scope:0";
					string filename = Path.Combine(WebDir, "Data\\sample.xls");
					p.Message(uri);
					p.Message(filename);
					var post = new System.Net.HttpMultipartPost(uri);
					post.Headers["JALVERIA-Username"] = "admin";
					post.Headers["JALVERIA-Password"] = "admin";
					post.AddUpload("XLSFileUploadWidget", filename, "application/vnd.ms-excel");
					post.Post();
				} catch (Exception x) {
					p.Message("Failed to import sample data.  Setup will continue.",
						ProgressMonitor.Severity.Warning,
						x);
				}
			}
		}
		#endregion

		#region database authentication

		/// <summary>
		/// Integrated mode sets web.config authentication to Windows and, when requested, queues
		/// the admin rename. Any other mode sets authentication to None and leaves the username
		/// unchanged.
		/// </summary>
		static void ConfigureAuth(InstallSequence dbbuild, ModifyXmlFile webconfig) {
			if (IsIntegratedAuth) {
				if (UpdateAdminUsername)
					dbbuild.Add(new InstallSql(string.Format(_updateAdminUsernameSql, AdminUsername.Replace("'", "''")), Connection, DbName));
				webconfig.Add("/configuration/system.web/authentication/@mode", "Windows");
			} else {
				webconfig.Add("/configuration/system.web/authentication/@mode", "None");
			}
		}
		#endregion
	}
}
