/*
 * Assembles the steps that deploy the web application into IIS. These record the instance in the
 * registry, create or update the site or application, copy the files, and apply the per-directory
 * web properties read from the Setup.WebProperties config section. Three things decide which steps
 * are queued: root deployment versus a sub-application, upgrade versus fresh install, and the
 * installed IIS version. ConfigureWebProperties turns one configured Properties entry into
 * settings on a SetWebProperties step.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using static System.Runtime.Framework;
using ElviRa.Setup;
using ElviRa.Setup.Configuration;
using ElviRa.Morpheus.Setup.Configuration;
using ElviRa.Setup.Install;
using ElviRa.Setup.Utility;

namespace Setup.Actions
{
    public class InstallWeb : InstallSequence
    {
        public InstallWeb(string sourcedir, string webdir, string websiterootpath, string webapp, 
            string instancekey, string sharedStatic, FrameworkInfo installedFramework,
            string protocol,
            string bindingInfo,
            bool rootDeployment)
            : base(String.Format("Create web application {0}", webapp))
        {
            PreserveConfiguration preserveconfiguration = (PreserveConfiguration) ConfigurationManager.GetSection("Setup.Preserve");
            Setup.Configuration.StaticContent staticcontent = (Setup.Configuration.StaticContent)ConfigurationManager.GetSection("Setup.StaticContent");

            // For a root deployment, the site root path is what gets recorded as WebApp and used
            // in the isolation name; otherwise the webapp name is used.
            var webApplication = rootDeployment ? websiterootpath : webapp;
            Add(new InstallReg(instancekey, "WebDir", webdir));
            Add(new InstallReg(instancekey, "WebApp", webApplication));
            Add(new InstallReg(instancekey, "WebSiteRootPath", websiterootpath));



            if (rootDeployment)
            {
                // An upgrade only updates the binding of the existing site. A fresh install
                // creates the site with webdir as its path.
                if (GlobalSetupBase.DoUpgrade)
                {
                    Add(new UpdateBinding(websiterootpath, protocol, bindingInfo));
                }
                else
                {
                    Add(new CreateWebSite(websiterootpath, protocol, bindingInfo, webdir));
                }
            }
            else
            {
                Add(new CreateWebApp(websiterootpath, webapp));
            }

            if (IIS.VersionInstalled >= 700)
            {
                // The name passed is built from the recorded application, e.g. a webApplication of
                // Foo gives JALVERIA-Core-Foo.
                Add(new IsolateWebApp(websiterootpath, webapp, "JALVERIA-Core-" + webApplication, installedFramework.RuntimeVersion));
            }

            if (GlobalSetupBase.DoUpgrade)
            {
                // Queued ahead of InstallFolder, so on upgrade the app is stopped before its files
                // are copied over.
                Add(new StopWebApp(webdir, webapp));
            }

            // With no shared static location the list is empty; otherwise it is a copy of the
            // configured folders, so the Remove below never changes the configuration collection.
            // images is dropped in both cases.
            IList<string> folders = string.IsNullOrEmpty(sharedStatic) ? new List<string>() : new List<string>(staticcontent.Folders);
            folders.Remove("images");

            Add(new InstallFolder(sourcedir, webdir, preserveconfiguration, folders));
            Add(new InstallVirtualDir(websiterootpath, webapp, webdir));
            // This is the exact complement of the IsolateWebApp check, so each IIS version gets
            // exactly one of the two steps.
            if (IIS.VersionInstalled < 700)
            {
                Add(new ExecuteRegIIS(websiterootpath, webapp, installedFramework.InstallPath));
            }
            WebProperties webproperties = (WebProperties) ConfigurationManager.GetSection("Setup.WebProperties");
            // Without this section no SetWebProperties steps are added; otherwise one is added per
            // configured entry.
            if (webproperties != null)
            {
                foreach (Properties properties in webproperties)
                {
                    SetWebProperties vdir = new SetWebProperties(websiterootpath, webapp, properties.Path, installedFramework.RuntimeVersion, rootDeployment);
                    ConfigureWebProperties(properties, vdir);
                    Add(vdir);
                }
            }
        }

        

        public static void ConfigureWebProperties(Properties properties, SetWebProperties vdir)
        {
            // At most one mode flag is set, and a mode outside these three sets none.
            switch (properties.Mode)
            {
                case Properties.PropertiesMode.Application:
                    vdir.Application = true;
                    break;
                case Properties.PropertiesMode.StaticContent:
                    vdir.StaticContent = true;
                    break;
                case Properties.PropertiesMode.Private:
                    vdir.Private = true;
                    break;
            }
            vdir.AddWildcardMap = properties.WildcardMap;
            vdir.Secured = properties.Secured;
            vdir.IsIntegratedAuth = EnterpriseSetupBase.IsIntegratedAuth;
            vdir.ElviRaHeaderValue = EnterpriseSetupBase.ElviRaHeaderValue;
            foreach (Property property in properties)
            {
                if (IIS.VersionInstalled >= property.MinVersion)
                {
                    // A property is skipped only when it is marked SkipUpgrade and this run is an
                    // upgrade. For example, SkipUpgrade true on a fresh install is still applied.
                    if (!property.SkipUpgrade || !GlobalSetupBase.DoUpgrade)
                    {
                        // Operations other than Extension and MimeType are ignored.
                        switch (property.OperationValue)
                        {
                            case Property.Operation.Extension:
                                // Value is cast to string, so a non-string value throws
                                // InvalidCastException here.
                                vdir.RegisterExtension((string)property.Value);
                                break;
                            case Property.Operation.MimeType:
                                vdir.RegisterMimeType(property.Name, (string)property.Value);
                                break;
                        }
                    }
                }
            }

            vdir.CacheDays = properties.CacheDays;
            vdir.CacheControlCustom = properties.CacheControlCustom;
        }
    }
}
