/*
 * Implements ISetupContext as a thin instance wrapper over static setup state: general members
 * forward to GlobalSetupBase and product-specific ones to EnterpriseSetupBase. Nothing is stored
 * here, so every context object reads and writes the same shared values, and a setter's effect is
 * visible to all code using those static classes.
 */
using System;
using ElviRa.Setup;
using ElviRa.Setup.Configuration;
using ElviRa.Setup.Utility;

namespace Setup {
    internal class EnterpriseSetupContext : ISetupContext {
        public bool DoInstall { get { return GlobalSetupBase.DoInstall; } }
        /// <summary>
        /// Setters write straight through to the static state, so changes made via the context
        /// reach code that reads GlobalSetupBase directly.
        /// </summary>
        public bool DoUpgrade { get { return GlobalSetupBase.DoUpgrade; } set { GlobalSetupBase.DoUpgrade = value; } }
        public bool DoUninstall { get { return GlobalSetupBase.DoUninstall; } set { GlobalSetupBase.DoUninstall = value; } }
        public bool IsInstallCapable { get { return GlobalSetupBase.IsInstallCapable; } }
        public string DbServer { get { return GlobalSetupBase.DbServer; } set { GlobalSetupBase.DbServer = value; } }
        public string DbUser { get { return GlobalSetupBase.DbUser; } set { GlobalSetupBase.DbUser = value; } }
        public string DbPassword { get { return GlobalSetupBase.DbPassword; } set { GlobalSetupBase.DbPassword = value; } }
        public object Connection { get { return GlobalSetupBase.Connection; } }
        public string DbName { get { return GlobalSetupBase.DbName; } set { GlobalSetupBase.DbName = value; } }
        public bool DeleteDatabase { get { return GlobalSetupBase.DeleteDatabase; } set { GlobalSetupBase.DeleteDatabase = value; } }
        public Database.Permissions Permissions { get { return GlobalSetupBase.Permissions; } }
        public string[] ExistingDatabases { get { return GlobalSetupBase.ExistingDatabases; } }
        public bool DatabaseExists(string dbName) { return GlobalSetupBase.DatabaseExists(dbName); }
        /// <summary>
        /// Delegates to the enterprise rules, which combine product upgrade paths, the Release 1.5
        /// check and version comparison; message stays null when the database is accepted.
        /// </summary>
        public bool CanUpgradeDatabase(string dbName, out string message) { return EnterpriseSetupBase.CanUpgradeDatabase(dbName, out message); }
        public bool ForceDowngrade { get { return EnterpriseSetupBase.ForceDowngrade; } }
        public string WebApp { get { return GlobalSetupBase.WebApp; } set { GlobalSetupBase.WebApp = value; } }
        public string WebDir { get { return GlobalSetupBase.WebDir; } }
        public bool RootDeployment { get { return GlobalSetupBase.RootDeployment; } }
        public string WebSiteRootPath { get { return GlobalSetupBase.WebSiteRootPath; } set { GlobalSetupBase.WebSiteRootPath = value; } }
        public IIS.WebSite[] WebSites { get { return GlobalSetupBase.WebSites; } }
        public IIS.WebSite WebSite { get { return GlobalSetupBase.WebSite; } }
        public int InstalledInstanceCount { get { return GlobalSetupBase.InstalledInstanceCount; } }
        /// <summary>
        /// Changing the instance changes which registry key later reads use; enterprise caches keep
        /// earlier values until OnInstanceChanged runs.
        /// </summary>
        public string Instance { get { return GlobalSetupBase.Instance; } set { GlobalSetupBase.Instance = value; } }
        public string[] InstalledInstances { get { return GlobalSetupBase.InstalledInstances; } }
        public bool DoesInstanceExist(string webSiteRootPath, string instanceName) { return GlobalSetupBase.DoesInstanceExist(webSiteRootPath, instanceName); }
        public string GetInstanceVersion(string instanceName) { return GlobalSetupBase.GetInstanceVersion(instanceName); }
        /// <summary>
        /// Falls back to Enterprise for instances whose registry key has no product value.
        /// </summary>
        public Product GetInstanceProduct(string instanceName) { return EnterpriseSetupBase.GetInstanceProduct(instanceName); }
        public Version MinimumUpgradeFromVersion { get { return EnterpriseSetupBase.MinimumUpgradeFromVersion; } }
        public Version OldAppVersion { get { return GlobalSetupBase.OldAppVersion; } }
        public Version NewAppVersion { get { return GlobalSetupBase.NewAppVersion; } }

        /// <summary>
        /// Fixed for the process lifetime, since it comes from the app setting read once at class
        /// initialization.
        /// </summary>
        public Product NewProduct { get { return EnterpriseSetupBase.NewProduct; } }
    }
}
