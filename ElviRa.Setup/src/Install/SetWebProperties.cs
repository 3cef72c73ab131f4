/*
 * Configures one IIS location for a web application: application settings, static content,
 * privacy, ASP.NET script maps, security, caching headers and MIME types. Callers set the flags
 * and register extensions and MIME types before Execute, which opens the location and applies each
 * requested setting in a fixed order. Commit writes the changes and then disposes the location;
 * Rollback disposes it without committing. The ASP.NET handler list used by script maps is read
 * once from the application's virtual directory, and only when a script map is needed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;
using static ElviRa.Setup.Utility.IIS;

namespace ElviRa.Setup.Install {
    public class SetWebProperties : InstallStep {
        private readonly string _webpath;
        private readonly string _websiterootpath;
        private readonly string _webapp;
        private readonly Version _requiredRuntimeVersion;
        private Location _webDirObject;
        private readonly bool _rootDeployment;

        /// <summary>
        /// Builds the location path from the web directory and app name, then records the app name
        /// and deployment kind for later lookups.
        /// </summary>
        public SetWebProperties(string websiterootpath, string webapp, string webdirpath, Version installedFrameworkVersion, bool rootDeployment)
            : this(websiterootpath, NormalizePath(webdirpath, webapp, rootDeployment), installedFrameworkVersion) {
            _webapp = webapp;
            _rootDeployment = rootDeployment;
        }

        private readonly IDictionary<string, string> _mimeTypeRegistrations = new Dictionary<string, string>();
        private readonly List<string> _extensions = new List<string>();


        /// <summary>
        /// Takes an already built location path; the app name and the root-deployment flag stay at
        /// their defaults.
        /// </summary>
        public SetWebProperties(string websiterootpath, string webpath, Version installedFrameworkVersion) {
            _websiterootpath = websiterootpath;
            _webpath = webpath;
            // Only major and minor are kept, e.g. 4.7.2 becomes 4.7 for script map registration.
            _requiredRuntimeVersion = new Version(installedFrameworkVersion.Major, installedFrameworkVersion.Minor);
        }
        public void RegisterExtension(string ext) {
            _extensions.Add(ext);
        }

        public void RegisterMimeType(string ext, string mimeType) {
            // Dictionary.Add throws ArgumentException if the same extension is registered twice.
            _mimeTypeRegistrations.Add(ext, mimeType);
        }

        /// <summary>
        /// These settings can only be set from outside and are read in Execute, so they must be set
        /// before it runs.
        /// </summary>
        public bool Application { private get; set; }

        public bool StaticContent { private get; set; }

        public bool AddWildcardMap { private get; set; }

        public bool Private { private get; set; }

        public bool Secured { private get; set; }

        public bool IsIntegratedAuth { private get; set; }

        public int? CacheDays { private get; set; }

        public string CacheControlCustom { private get; set; }

        public string ElviRaHeaderValue { private get; set; }

        public override void Execute(ProgressMonitor monitor) {
            monitor.StepForward();
            using (monitor.Section("Set web properties for " + _webpath)) {
                // The static content flag and root deployment are passed on when the location is
                // looked up.
                _webDirObject = IIS.GetLocation(_websiterootpath, _webpath, StaticContent, _rootDeployment);

                if (Application) {
                    monitor.Message("Configure as Application");
                    _webDirObject.ConfigureApplication(IsIntegratedAuth, ElviRaHeaderValue);
                }
                if (StaticContent) {
                    monitor.Message("Configure as Static Content");
                    _webDirObject.ConfigureStaticContent();
                }
                if (Private) {
                    monitor.Message("Configure as Private");
                    _webDirObject.ConfigurePrivate();
                }
                if (AddWildcardMap) {
                    monitor.Message("Register Wildcard ASP.NET ScriptMap");
                    // Reading AspNetDlls here may open the virtual directory on first use.
                    _webDirObject.RegisterWildcardScriptMap(_requiredRuntimeVersion, AspNetDlls);
                }
                foreach (string e in _extensions) {
                    monitor.Message("Register ASP.NET ScriptMap for " + e);
                    _webDirObject.RegisterScriptMap(e, _requiredRuntimeVersion, AspNetDlls);
                }
                if (Secured) {
                    monitor.Message(string.Format("Set Secure, Requre Integrated Auth: {0}", IsIntegratedAuth));
                    _webDirObject.SetSecure(IsIntegratedAuth);
                }
                // With no value, the expiration setting is left unchanged.
                if (CacheDays.HasValue) {
                    monitor.Message(string.Format("Set HttpExpires={0} days", CacheDays.Value));
                    _webDirObject.SetCacheExpiration(CacheDays.Value);
                }

                if (!string.IsNullOrEmpty(CacheControlCustom)) {
                  monitor.Message("Set CacheContolCustom=\"" + CacheControlCustom + "\"");
                  _webDirObject.SetCustomCacheControl(CacheControlCustom);
                }

                foreach (var kvp in _mimeTypeRegistrations) {
                    var ext = kvp.Key;
                    var type = kvp.Value;
                    monitor.Message("Register MimeType " + ext + " => " + type);
                    _webDirObject.RegisterMimeType(ext, type);
                }
            }
        }

        /// <summary>
        /// Cached after the first read; the virtual directory is disposed right after its handler
        /// list is taken.
        /// </summary>
        private IEnumerable<AspNetHandler> AspNetDlls {
            get {
                if (_dlls == null) {
                    using (var vd = IIS.GetVirtualDir(_websiterootpath, _webapp)) {
                        _dlls = vd.AspNetHandlers;
                    }
                }
                return _dlls;
            }
        }

        private IEnumerable<AspNetHandler> _dlls;

        /// <summary>
        /// Examples: ("bin", "App", false) gives /App/bin; ("/", "App", false) gives /App; (null,
        /// "App", true) gives the empty string for the site root.
        /// </summary>
        private static string NormalizePath(string path, string webapp, bool rootDeployment) {
            if (path == null || path == "/") {
                path = string.Empty;
            } else if (path.Length > 0 && path[0] != '/') {
                path = "/" + path;
            }
            if (!rootDeployment) {
                path = "/" + webapp + path;
            }
            return path;
        }

        public override void Commit(ProgressMonitor monitor) {
            monitor.StepForward();
            monitor.Message("Commit web properties for " + _webpath);
            // Null when Execute never got as far as obtaining the location.
            if (_webDirObject == null) {
                return;
            }

            // Commit errors are passed on, but the location is always disposed.
            try {
                _webDirObject.CommitChanges();
            } finally {
                _webDirObject.Dispose();
            }
        }

        public override void Rollback(ProgressMonitor monitor) {
            monitor.StepBackward();
            monitor.Message("Restore web properties for " + _webpath);
            if (_webDirObject == null) {
                return;
            }
            // Disposes without calling CommitChanges, so this step writes nothing that Execute
            // staged.
            _webDirObject.Dispose();
        }
    } 
}
