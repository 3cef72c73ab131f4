/*
 * Holds the enterprise setup's static settings, each read on demand from the command line, the
 * selected instance's registry key or the app config, with fallbacks, and cached in a private
 * field. The product being installed comes from the "Product" app setting and is compared with the
 * product recorded for the installed instance to detect product and auth-mode switches.
 * CanUpgradeDatabase combines the product upgrade rules with the database's stored product and
 * version to decide whether a chosen database may be used. Values cached through InstanceKey are
 * refreshed only by OnInstanceChanged or a setter, so switching instances without calling it
 * leaves earlier values in place.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Setup;
using ElviRa.Setup.Utility;
using ElviRa.Setup.Configuration;
using System.Security.Principal;

namespace Setup {
    internal class EnterpriseSetupBase : GlobalSetupBase {
        /// <summary>
        /// Keyed by each product's Name; this initializer must stay above _newProductKey and
        /// NewProduct because static field initializers run in textual order and NewProduct indexes
        /// this dictionary.
        /// </summary>
        private static readonly IDictionary<string, Product> _products = new Product[] {
            new Team(),
            new Catalyst(),
            new Enterprise(),
            new Ultimate()
        }.ToDictionary(p => p.Name);
        private static readonly string _newProductKey = ConfigurationManager.AppSettings["Product"];
        /// <summary>
        /// Resolved once when the class initializes; a missing or unrecognized "Product" setting
        /// makes the dictionary lookup throw, so the class fails on first use.
        /// </summary>
        public static readonly Product NewProduct = _products[_newProductKey];
        public static readonly string NewThumbprint = ConfigurationManager.AppSettings["Thumbprint"];

        /// <summary>
        /// Reads the "Product" value under the given instance's registry key; an instance with no
        /// such value is treated as Enterprise.
        /// </summary>
        public static Product GetInstanceProduct(string instance) {
            return _products[(string) Reg.Default.GetValue(GetInstanceKeyOf(instance), "Product") ?? "Enterprise"];
        }

        public static Version MinimumUpgradeFromVersion { get { return new Version("1.6.5121"); } }
        private static Product _product = null;
        /// <summary>
        /// Cached after the first read. With no registry value, an installed instance counts as
        /// Enterprise, while a fresh install takes the new product's key, so IsProductSwitch is
        /// false for a new install.
        /// </summary>
        public static Product OldProduct {
            get {
                if(_product == null) {
                    _product = _products[(string)Reg.Default.GetValue(InstanceKey, "Product") ?? (IsInstanceInstalled ? "Enterprise" : _newProductKey)];
                }
                return _product;
            }
        }
        private static string _thumbprint;
        /// <summary>
        /// Read from the database once and cached, using whatever DbName and Connection hold at
        /// first access.
        /// </summary>
        public static string OldThumbprint {
            get {
                if(_thumbprint == null) {
                    _thumbprint = Database.GetStoredThumbprint(DbName, Connection);
                }
                return _thumbprint;
            }
        }

        public static bool IsIntegratedAuthPermitted {
            get { return NewProduct.SupportsIntegratedAuth; }
        }

        public static bool IsProductSwitch { get { return NewProduct != OldProduct; } }

        private static Configuration.Editions _editions = null;
        public static Configuration.Editions Editions {
            get {
                if(_editions == null) {
                    _editions = (Configuration.Editions) ConfigurationManager.GetSection("Setup.Editions");
                }
                return _editions;
            }
        }

        private static Configuration.Edition _edition = null;
        public static Configuration.Edition Edition {
            get {
                // Stays null while no edition key is known, and then retries the lookup on every
                // read.
                if(_edition == null && EditionKey != null) {
                    _edition = Editions[EditionKey];
                }
                return _edition;
            }
        }

        private static string _editionkey = null;
        public static string EditionKey {
            get {
                if(_editionkey == null) {
                    // The command line overrides the value stored for the instance. A null result
                    // is not cached, so later reads query both sources again.
                    _editionkey = CommandLine["Edition"] ?? (string) Reg.Default.GetValue(InstanceKey, "Edition");
                }
                return _editionkey;
            }
            set {
                // Clearing _edition makes Edition look up the new key on its next read.
                _editionkey = value;
                _edition = null;
            }
        }

        private static string _authkey = null;
        public static string AuthKey {
            get {
                if(_authkey == null) {
                    // Command line, then registry, then a fixed fallback; the result is never
                    // null, so the sources are read only once until reset.
                    _authkey = CommandLine["AuthMode"] ?? (string)Reg.Default.GetValue(InstanceKey, "AuthMode") ?? "JALVERIA";
                }
                return _authkey;
            }
            set {
                _authkey = value;
                // UpdateAdminUsername depends on AuthKey, so its cached answer is dropped and
                // recomputed on the next read.
                _updateadmin = null;
            }
        }

        public static bool IsIntegratedAuth {
            get {
                // Exact, case-sensitive match on "IIS"; any other key, including the fallback,
                // means non-integrated authentication.
                return "IIS" == AuthKey;
            }
        }

        public static bool IsAuthModeSwitch {
            get {
                // Compares the stored mode with the effective one. With no stored value the left
                // side is null while AuthKey never is, so a first install always counts as a
                // switch; stored "IIS" with no AuthMode argument gives "IIS" against "IIS", no
                // switch.
                return (string)Reg.Default.GetValue(InstanceKey, "AuthMode") != AuthKey;
            }
        }

        public static bool CanInstallIntegratedAuth {
            get {
                // Versions below 700 pass without a component check; from 700 up,
                // WindowsAuthentication must be listed, so 750 without it returns false.
                return (IIS.VersionInstalled < 700 || Array.IndexOf(IIS.InstalledComponents, "WindowsAuthentication") >= 0);
            }
        }

        private static string _sharedstatic = null;
        public static string SharedStatic {
            get {
                if(_sharedstatic == null) {
                    // Falls back to an empty string so the cache is filled even when neither
                    // source has a value.
                    _sharedstatic = CommandLine["SharedStatic"] ?? (string) Reg.Default.GetValue(InstanceKey, "SharedStatic") ?? String.Empty;
                }
                return _sharedstatic;
            }
        }

        public static string DeploySharedStatic {
            get { return CommandLine["DeploySharedStatic"]; }
        }

        public static bool IsDeploySharedStatic {
            get { return !String.IsNullOrEmpty(DeploySharedStatic); }
        }

        private static bool? _updateadmin = null;
        public static bool UpdateAdminUsername {
            get {
                if (_updateadmin == null) {
                    // Computed once: true only when not uninstalling, using IIS authentication,
                    // and the effective mode differs from the stored one.
                    _updateadmin = !DoUninstall && IsIntegratedAuth && IsAuthModeSwitch;
                }
                return (bool) _updateadmin;
            }
            set {
                _updateadmin = value;
            }
        }

        private static string _adminusername = null;
        public static string AdminUsername {
            get {
                if (_adminusername == null) {
                    // Here the stored registry value takes precedence over the command line; the
                    // current Windows account name is the last resort.
                    _adminusername = (string) Reg.Default.GetValue(InstanceKey, "AdminUsername") ?? CommandLine["AdminUsername"] ?? WindowsIdentity.GetCurrent().Name;
                }
                return _adminusername;
            }
            set {
                _adminusername = value;
            }
        }

        private static bool _loadsampledata = false;
        /// <summary>
        /// Set true to load sample data.
        /// </summary>
        public static bool LoadSampleData {
            get { return _loadsampledata; }
            set { _loadsampledata = value; }
        }

        public static bool IsHosted { get { return GlobalBase.AsFlag(CommandLine["Hosted"], false); } }

        public static bool EstimablyServerUrlProvided {
            // True if either source has a value; EstimablyServerUrl reads the same two sources,
            // command line first.
            get { return CommandLine["EstimablyServerUrl"] != null || Reg.Default.GetValue(InstanceKey, "EstimablyServerUrl") != null; }
        }
        public static string EstimablyServerUrl {
            get { return CommandLine["EstimablyServerUrl"] ?? (string)Reg.Default.GetValue(InstanceKey, "EstimablyServerUrl"); }
        }
        public static string SmtpFromAddress { get { return CommandLine["SmtpFromAddress"]; } }
        public static string SmtpHostName { get { return CommandLine["SmtpHostName"]; } }
        public static string ServerBaseUrl { get { return CommandLine["ServerBaseUrl"]; } }
        public static string InnovationsUrl { get { return CommandLine["InnovationsUrl"]; } }
        public static string InnovationsSecret { get { return CommandLine["InnovationsSecret"]; } }
        public static string AnalyticsUrl { get { return CommandLine["AnalyticsUrl"]; } }
        public static string AnalyticsSigningKey { get { return CommandLine["AnalyticsSigningKey"]; } }

        public static bool ForceDbUpgrade { get { return GlobalBase.AsFlag(CommandLine["ForceDbUpgrade"], false); } }
        public static bool ForceDowngrade { get { return GlobalBase.AsFlag(CommandLine["ForceDowngrade"], false); } }

        private static bool IsR5Database(string dbname) {
            // Only the boolean result is needed; the out value is discarded.
            string _;
            return Database.IsR5(dbname, Connection, out _);
        }

        /// <summary>
        /// Returns true with a null message for a virgin database, otherwise rejects Release 1.5
        /// databases before reading the stored product and version; an unknown stored product key
        /// makes the dictionary lookup throw.
        /// </summary>
        public static bool CanUpgradeDatabase(string database, out string message) {
            message = null;
            if(Database.IsVirgin(database, Connection)) {
                return true;
            }
            if(IsR5Database(database)) {
                message = string.Format("{0} appears to be a Release 1.5 database. Please perform migration prior to setting up Release 6.", database);
                return false;
            }
            string oldProductKey;
            Version oldAppVersion;
            Database.GetConfig(database, Connection, out oldProductKey, out oldAppVersion);
            Product oldProduct = _products[oldProductKey];
            // && binds tighter than ||, so ForceDowngrade alone permits the database. New Catalyst
            // over stored Team at a version no higher than NewAppVersion passes; new Team over
            // stored Catalyst fails unless forced. A null stored version skips the version check.
            var result = (NewProduct == oldProduct || NewProduct.CanUpgradeFrom(oldProduct)) && (oldAppVersion == null || oldAppVersion <= NewAppVersion) || ForceDowngrade;
            if(!result) {
                message = string.Format("Setup cannot downgrade {0}.  Please pick another database or create a new one.", database);
            }
            return result;
        }

        /// <summary>
        /// Uses the setters where they exist so dependent caches clear too: EditionKey resets
        /// Edition and AuthKey resets UpdateAdminUsername. Each cleared value is re-read from the
        /// new instance's key on next access.
        /// </summary>
        protected static void OnInstanceChanged() {
            EditionKey = null;
            AuthKey = null;
            AdminUsername = null;
            _sharedstatic = null;
            _product = null;
        }

        /// <summary>
        /// Formats as product/version; edition, leaving the edition part empty when no key is set.
        /// </summary>
        public static string ElviRaHeaderValue { get { return string.Format("{0}/{1}; {2}", NewProduct, NewAppVersion, EditionKey ?? ""); } }

        public static bool? FeatureGuidanceFromCommandLine {
            // bool.TryParse accepts only true or false, ignoring case; a missing or other value
            // yields null so the next source is consulted.
            get { bool result; return bool.TryParse(GlobalBase.CommandLine["FeatureGuidance"], out result) ? result : null; }
        }

        public static bool? FeatureGuidanceFromDatabase {
            // Null when the selected database does not exist yet.
            get { return DatabaseExists(DbName) ? (Database.IsFeatureGuidanceEnabled(DbName, Connection)) : null; }
        }

        public static bool FeatureGuidanceEnabled {
            // Priority: a value set in code, then the command line, then the database, then
            // enabled by default.
            get { return _enableFeatureGuidance ?? FeatureGuidanceFromCommandLine ?? FeatureGuidanceFromDatabase ?? true; }
            set { _enableFeatureGuidance = value; }
        }

        /// <summary>
        /// Backing value for FeatureGuidanceEnabled; null until assigned.
        /// </summary>
        public static bool? _enableFeatureGuidance ;
    }
}
