/*
 * Resolves every setup setting by layering sources: a choice made in the wizard wins over the
 * command line, which wins over saved values, the registry or a value deduced from the machine.
 * Instance and Action depend on each other. Action falls back to the first entry of
 * PossibleActions. The Uninstall flag in Action then decides whether Instance is an existing
 * installation or the new one built from the command line. Most other members read through
 * Instance, so they follow whichever instance that choice gives.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using ElviRa.Morpheus.Setup.Utility;
using ElviRa.Morpheus.Setup.Wizard;

namespace ElviRa.Morpheus.Setup
{
	public class RuntimeParameters
        : ActionSelectContext
        , InstanceSelectContext
        , DatabaseInfoSetupContext
		, DatabaseNameContext
        , DeleteDatabaseContext
        , ReadyContext
        , WelcomeScreenContext
		, InstallLocationContext
    {
	    private readonly CommandLine _commandLine;
	    private readonly SavedParameters _saved;
	    private readonly WizardInput _wizardInput;

	    private readonly InstanceManager _instances;
	    private readonly Instance _newInstance;
        private string _useExistingUser;

        public RuntimeParameters(CommandLine commandLine, SavedParameters saved, InstanceManager instances)
	    {
            _commandLine = commandLine;
	        _instances = instances;
	        _saved = saved;
	        _wizardInput = new WizardInput();
	        _newInstance = new NewInstance(_commandLine);
	    }

        public Instance Instance
        {
            // If Action has the Uninstall flag, this is the wizard's pick, else the instance named
            // on the command line, else the single installed one. Otherwise it is the new
            // instance, so the setter only has an effect while an uninstalling action is selected.
            get { return ActionRequiresOldBits 
                ? _wizardInput.Instance.OrElse(CommandLineInstance).OrElse(OnlyInstance) 
                : _newInstance; }
            set { _wizardInput.Instance = value; }
        }

        private Instance CommandLineInstance { get { return _instances[_commandLine.InstanceName]; } }
        private Instance OnlyInstance
        {
            get { return _instances.Count == 1
                ? _instances.First()
                : null; }
        }

        public IEnumerable<Instance> InstalledInstances
	    {
            get { return _instances; }
	    }

		public string InstanceDir
        {
            get { return Instance.Dir; }
            // Null or empty input leaves the current directory unchanged.
            set { Instance.Dir = !String.IsNullOrEmpty(value) ? value : Instance.Dir; }
        }

	    public bool InstanceDirUserDefined
	    {
            get { return Instance.DirUserDefined; }
            set { Instance.DirUserDefined = value; }
	    }

        public SetupAction Action
        {
            get { return _wizardInput.Action.OrElse(_commandLine.Action).OrElse(DeducedAction); }
            set { _wizardInput.Action = value; }
        }

        /// <summary>
        /// Takes the first entry of PossibleActions, so the order there decides the default action.
        /// If nothing is possible, this is the type's default value.
        /// </summary>
        private SetupAction DeducedAction { get { return PossibleActions.FirstOrDefault(); } }

        public bool ActionRequiresNewBits
	    {
            get { return (Action & SetupAction.Install) == SetupAction.Install; }
		}

        public bool ActionRequiresOldBits
        {
            get { return (Action & SetupAction.Uninstall) == SetupAction.Uninstall; }
		}
		
		/// <summary>
		/// Order matters for DeducedAction. With an App source folder and one installed instance
		/// this yields Upgrade, Uninstall, Install, so Upgrade is deduced.
		/// </summary>
		public IEnumerable<SetupAction> PossibleActions
        {
            get
            {
                if (IsInstallCapable && InstalledInstances.Any())
                    yield return SetupAction.Upgrade;

                if (InstalledInstances.Any())
                    yield return SetupAction.Uninstall;
                
                if (IsInstallCapable) 
                    yield return SetupAction.Install;
            }
        }

		public string LogFilename { get { return Path.Combine(SetupDir, _commandLine.LogFile); } }
		/// <summary>
		/// A saved setup folder wins; otherwise it is the company folder under common application
		/// data, plus the app name.
		/// </summary>
		public string SetupDir { get { return _saved.SetupDir ?? Path.Combine(AppDir, Constants.AppName); } }
		private string AppDir { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Constants.CompanyName); } }

        public bool Quiet { get { return _commandLine.Quiet || _commandLine.VeryQuiet; } }
        public bool VeryQuiet { get { return _commandLine.VeryQuiet; } }

        public bool DeleteDatabase
        {
            // The wizard's answer, once set, overrides the command line; null means the wizard has
            // not asked.
            get { return _wizardInput.DeleteDatabase ?? _commandLine.DeleteDatabase; }
            set { _wizardInput.DeleteDatabase = value; }
        }

	    public bool IntegrateAnalytics { get { return Instance.IntegrateAnalytics || _commandLine.IntegrateAnalytics; } }

        public bool UseExistingUser
        {
            get
            {
                // Computed once and then cached, so later registry or instance changes are not
                // seen. Boolean.Parse throws on any text other than true or false, ignoring case.
                // The setter stores "True" or "False", which parse back.
                if (_useExistingUser == null)
                    _useExistingUser = _commandLine.UseExistingUser ?? (string) Reg.Default.GetValue(Instance.Key, "UseExistingUser") ?? "false";
                return Boolean.Parse(_useExistingUser);
            }
            set { _useExistingUser = value.ToString(CultureInfo.InvariantCulture); }
        }

	    public bool IsAddingAnalytics { get { return ActionRequiresNewBits && !Instance.IntegrateAnalytics && _commandLine.IntegrateAnalytics; } }

        public DatabaseParameters Enterprise { get { return Instance.Enterprise; } }
        public DatabaseParameters Datamart { get { return Instance.Datamart; } }
        public DatabaseParameters Analytics { get { return Instance.Analytics; } }

        /// <summary>
        /// The relative default "App" is resolved against the current working directory, as is
        /// IsInstallCapable.
        /// </summary>
        public string AppSourceDir { get { return _commandLine.AppSourceDir ?? "App"; } }

	    public bool IsInstallCapable
	    {
            get { return Directory.Exists(AppSourceDir); }
	    }

        public Version OldAppVersion { get { return Instance.Version; } }
        /// <summary>
        /// A missing or unversioned key file gives version 0.0.
        /// </summary>
        public Version NewAppVersion { get { return FileSys.GetFileVersion(AppKeyFile) ?? new Version(); } }
        private string AppKeyFile { get { return Path.Combine(AppSourceDir, Constants.AppKeyFileName); } }

        public string AnalyticsSqlSource { get { return "AnalyticsSql"; } }
        public string DatamartSqlSource { get { return "DatamartSql"; } }
    }

	public class SavedParameters
	{
	    public string SetupDir { get; set; }
	}
}
