/*
 * Lists what setup steps need to know and decide: which operation runs, the database server,
 * credentials and name, the web application and site, the instances already installed, and the old
 * and new versions and product. Members with setters let a step record a choice for later steps;
 * the rest are read-only to callers.
 */
using System;
using ElviRa.Setup.Configuration;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup {
    /// <summary>
    /// The setup state the wizard steps and the ARP steps read and change; the product's program
    /// implements it over its shared static state (Setup.EnterpriseSetupContext).
    /// </summary>
    public interface ISetupContext {
        /// <summary>
        /// Only readable here, unlike DoUpgrade and DoUninstall, which a step can switch.
        /// </summary>
        bool DoInstall { get; }
        bool DoUpgrade { get; set; }
        bool DoUninstall { get; set; }
        bool IsInstallCapable { get; }

        string DbServer { get; set; }
        string DbUser { get; set; }
        string DbPassword { get; set; }
        object Connection { get; }
        string DbName { get; set; }
        bool DeleteDatabase { get; set; }
        Database.Permissions Permissions { get; }
        string[] ExistingDatabases { get; }
        bool DatabaseExists(string dbName);
        bool CanUpgradeDatabase(string dbName, out string message);
        bool ForceDowngrade { get; }

        string WebApp { get; set; }
        string WebDir { get; }
        bool RootDeployment { get; }
        string WebSiteRootPath { get; set; }
        IIS.WebSite[] WebSites { get; }
        IIS.WebSite WebSite { get; }

        int InstalledInstanceCount { get; }
        string Instance { get; set; }
        string[] InstalledInstances { get; }
        bool DoesInstanceExist(string webSiteRootPath, string instanceName);
        /// <summary>
        /// Gives the version as text, while OldAppVersion and NewAppVersion are Version values.
        /// </summary>
        string GetInstanceVersion(string instanceName);
        Product GetInstanceProduct(string instanceName);

        Version MinimumUpgradeFromVersion { get; }
        Version OldAppVersion { get; }
        Version NewAppVersion { get; }
        Product NewProduct { get; }
    }
}
