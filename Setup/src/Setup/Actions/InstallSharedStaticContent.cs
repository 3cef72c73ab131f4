/*
 * Builds the install steps for the shared static content location. InstallSharedStaticContent
 * clears the three shared-static registry values when no location is given. Otherwise it derives a
 * versioned path and always adds ConfigureSharedStatic, and adds CopySharedStaticContent only when
 * the location does not parse as a Url. ConfigureSharedStatic records the location and points
 * web.config and http.html at the versioned path. CopySharedStaticContent copies the folders
 * listed in the Setup.StaticContent section to that path and may set web properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using static System.Runtime.Framework;
using ElviRa.Setup;
using ElviRa.Setup.Configuration;
using ElviRa.Setup.Install;
using static ElviRa.Setup.Utility.IIS;
using ElviRa.Utility;
namespace Setup.Actions {
	public class InstallSharedStaticContent : InstallSequence {
		public InstallSharedStaticContent(
				string sourceDirectory,
				string webDirectory,
				WebSite website,
				string webapp,
				string instancekey,
				string sharedStatic,
				FrameworkInfo installedFramework,
				IDictionary webconfigfixups,
				bool rootDeployment
				)
				: base("Shared Static Content") {
			// Null or empty means there is no shared location, and the three InstallReg steps are
			// given null values.
			if(String.IsNullOrEmpty(sharedStatic)) {
				Add(new InstallReg(instancekey, "SharedStatic", null));
				Add(new InstallReg(instancekey, "SharedStaticDir", null));
				Add(new InstallReg(instancekey, "SharedStaticVDir", null));
			} else {
				string version = GlobalSetupBase.NewAppVersion.ToString();
				Url url;
				bool vdir = Url.TryCreate(sharedStatic, out url);
				// A Url gets the version appended as a path segment, and any other value gets "/"
				// plus the version, so "/static" with version 5.1 becomes "/static/5.1".
				string sharedStaticPath =
						vdir ? url.AddPath(version).ToString() : sharedStatic + "/" + version;
				Add(new ConfigureSharedStatic(instancekey, sharedStatic, sharedStaticPath, webDirectory, webconfigfixups));
				// For a Url location nothing is copied and only the configuration step is added.
				if(!vdir) {
					Add(new CopySharedStaticContent(sourceDirectory, sharedStatic, webDirectory, website, webapp,
							sharedStaticPath, installedFramework, rootDeployment
							));
				}
			}
		}
	}

	public class ConfigureSharedStatic : InstallSequence {
		public ConfigureSharedStatic(string instanceKey, string sharedStatic, string sharedStaticPath, string webDirectory, IDictionary webconfigfixups)
				: base("Configure Shared Static Content") {
			Add(new InstallReg(instanceKey, "SharedStatic", sharedStatic));
			// The trailing slash is added here because sharedStaticPath has none.
			webconfigfixups.Add(@"/configuration/appSettings/add[@key='Static']/@value", sharedStaticPath + "/");
			Add(new ModifyXmlFile(Path.Combine(webDirectory, "http.html"), @"/html/head/script[@src]/@src",
					sharedStaticPath + "/scripts/_V1.js"
					));
		}
	}

	public class CopySharedStaticContent : InstallSequence {
		private readonly bool _rootDeployment;
		private readonly string _ssc_physpath;

		public CopySharedStaticContent(
				string sourceDirectory,
				string sharedStatic,
				string webDirectory,
				WebSite website,
				string webapp,
				string sharedStaticPath,
				FrameworkInfo installedFramework,
				bool rootDeployment
				)
				: base("Copy Shared Static Content") {
			_rootDeployment = rootDeployment;
			// Assigned as the sequence Condition. The same check is also called below, at
			// construction time, to decide whether the web properties step is added.
			Condition = _CanExecuteSharedStaticSequence;
			SetWebProperties setWebProperties;
			Configuration.StaticContent staticcontentsection =
					(Configuration.StaticContent) ConfigurationManager.GetSection("Setup.StaticContent");
			// sharedStatic is non-empty here because InstallSharedStaticContent builds this step
			// only in its else branch. A leading '/' means a path under the web site root.
			if(sharedStatic[0] == '/') {
				setWebProperties = new SetWebProperties(website.RootPath, sharedStaticPath, installedFramework.RuntimeVersion
						);
				// Plain concatenation, not Path.Combine, because the converted path starts with
				// '\' and Path.Combine would drop the site path for a rooted second argument. For
				// example, "/static/5.1" becomes PhysicalPath + "\static\5.1".
				_ssc_physpath = website.PhysicalPath + sharedStaticPath.Replace('/', '\\');
			} else {
				setWebProperties = new SetWebProperties(website.RootPath, webapp, sharedStaticPath,
						installedFramework.RuntimeVersion, rootDeployment
						);
				// Relative values are placed under the web application directory.
				_ssc_physpath = Path.Combine(webDirectory, sharedStaticPath.Replace('/', '\\'));
			}
			foreach(string staticContentFolder in staticcontentsection.Folders) {
				string sourcePath = Path.Combine(sourceDirectory, staticContentFolder);
				string targetPath = Path.Combine(_ssc_physpath, staticContentFolder);
				// Adds one copy step per configured folder, each keeping its folder name under the
				// target path.
				Add(new InstallFolder(sourcePath, targetPath, null, new List<string>()));
			}
			// Web properties are set only for a non-root deployment whose target directory does
			// not yet exist when this sequence is built.
			if(_CanExecuteSharedStaticSequence()) {
				InstallWeb.ConfigureWebProperties(staticcontentsection.Properties, setWebProperties);
				Add(setWebProperties);
			}
		}

		/// <summary>
		/// True only when this is not a root deployment and the physical target directory is
		/// absent.
		/// </summary>
		private bool _CanExecuteSharedStaticSequence() {
			return !_rootDeployment && !Directory.Exists(_ssc_physpath);
		}
	}
}
