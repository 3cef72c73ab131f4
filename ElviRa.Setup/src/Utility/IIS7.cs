/*
 * Carries out the installer's IIS operations through Microsoft.Web.Administration: sites,
 * applications, application pools, bindings and per-location configuration settings. Every
 * operation goes through one lazily created ServerManager. The nested VDir and Location objects
 * keep only names and a reference back to this instance, and look up their configuration anew on
 * each access. Edits stay pending until CommitChanges saves and disposes the ServerManager; the
 * next access then opens a fresh one. CreateWebsite, UpdateBinding and DeleteWebsite commit at
 * once, which also saves anything else that is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Web.Administration;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using Application = Microsoft.Web.Administration.Application;

namespace ElviRa.Setup.Utility
{
    internal sealed class IIS7 : IISImpl
    {
        /// <summary>
        /// Virtual directory view keyed by site name and application path. _name arrives already
        /// slash-prefixed from GetVirtualDir.
        /// </summary>
        internal class VDir : IIS.VirtualDir
        {
            private readonly string _website;
            private readonly string _name;
            private readonly IIS7 _iis;

            public VDir(string website, string name, IIS7 iis)
            {
                _website = website;
                _name = name;
                _iis = iis;
            }

            public void Dispose() { }

            public string Path
            {
                get { return Vdir.PhysicalPath; }
                set { Vdir.PhysicalPath = value; }
            }

            /// <summary>
            /// Resolves the application on every access. If the site has no application at _name,
            /// one is added with an empty physical path, so even reading Path creates a pending
            /// application. The physical path lives on that application's root virtual directory
            /// "/".
            /// </summary>
            protected VirtualDirectory Vdir
            {
                get
                {
                    var site = _iis.Server.Sites[_website];
                    var app = site.Applications[_name];
                    if(app == null)
                    {
                        app = site.Applications.Add(_name, string.Empty);
                    }

                    return app.VirtualDirectories["/"];
                }
            }

            public IEnumerable<IIS.AspNetHandler> AspNetHandlers
            {
                get { return GetAspNetHandlers(_iis, _website); }
            }

            /// <summary>
            /// Collects ASP.NET handlers mapped to *.aspx from the site-level handlers section, not
            /// from the application's own configuration. Entries without a script processor are
            /// skipped, and environment variables such as %windir% are expanded to full paths. The
            /// result is returned as an array, a fixed snapshot.
            /// </summary>
            private static IEnumerable<IIS.AspNetHandler> GetAspNetHandlers(IIS7 iis, string website)
            {
                var section = iis.Server.GetWebConfiguration(website).GetSection("system.webServer/handlers");
                var handlers = section.GetCollection();

                var results = new List<IIS.AspNetHandler>();
                foreach(var element in handlers)
                {
                    // Exact, case-sensitive path match, so wildcard and other mappings are
                    // ignored.
                    if("*.aspx".Equals(element["path"]))
                    {
                        var sp = (string) element["scriptProcessor"];
                        if(!string.IsNullOrEmpty(sp))
                        {
                            results.Add(new IIS.AspNetHandler(Environment.ExpandEnvironmentVariables(sp)));
                        }
                    }
                }

                return results.ToArray();
            }
        }

        /// <summary>
        /// Applies settings to one URL path within a site. The path is split into the application
        /// whose configuration is edited and the location path inside it, and Section reads every
        /// setting from there.
        /// </summary>
        internal class Location : IIS.Location
        {
            readonly string _website;
            readonly string _path;
            readonly IIS7 _iis;
            private readonly string _appPath;
            private readonly string _locationPath;
            private readonly bool _isRootDeployment;

            private static readonly char[] _separator = new [] {'/'};
            /// <summary>
            /// Example for path "/shop/img/icons": _appPath is "/shop" and _locationPath is
            /// "/img/icons". With isRootDeployment, the location keeps the whole "/shop/img/icons"
            /// and Section targets the site root configuration instead. A single segment, "/shop",
            /// gives location "/" because joining zero items yields an empty string. Root or empty
            /// paths use "/" directly.
            /// </summary>
            public Location(string website, string path, bool isRoot, bool isRootDeployment, IIS7 iis)
            {
                _website = website;
                _path = path;
                _iis = iis;
                _isRootDeployment = isRootDeployment;
                if(isRoot || string.IsNullOrEmpty(path))
                {
                    _appPath = path;
                    _locationPath = "/";
                    return;
                }

                // A non-root path needs at least one non-empty segment, because split[0] is read
                // unconditionally.
                var split = path.Split(_separator, StringSplitOptions.RemoveEmptyEntries);
                _appPath = "/" + split[0];
                if(_isRootDeployment)
                {
                    _locationPath = path;
                    return;
                }

                _locationPath = "/" + string.Join("/", split, 1, split.Length - 1);
            }

            public void Dispose() {}

            /// <summary>
            /// Settings made here are saved by IIS7.CommitChanges, which owns the ServerManager.
            /// </summary>
            public void CommitChanges() {}

            /// <summary>
            /// Sets up a dynamic application location: default.aspx then index.html as default
            /// documents, no directory listing, read and script handler access, and double escaping
            /// allowed. It also drops X-Powered-By and adds or updates the Agility header with
            /// elviraHeaderValue, so reruns do not duplicate it. Finally it enables static and
            /// dynamic compression and allows anonymous authentication only.
            /// </summary>
            public void ConfigureApplication(bool isIntegratedAuth, string elviraHeaderValue)
            {
                //enable default documents, add specific list of documents
                var collection = Section("system.webServer/defaultDocument").Enable(true).GetCollection("files");
                // Clearing first leaves exactly these two entries in this order. IIS tries default
                // documents in list order, so default.aspx wins over index.html.
                collection.Clear();
                
                collection.Add(collection
                    .CreateElement()
                    .Set("value", "default.aspx"));

                collection.Add(collection
                    .CreateElement()
                    .Set("value", "index.html"));

                // disable directory browsing
                Section("system.webServer/directoryBrowse").Enable(false);

                // only Read and Script access
                Section("system.webServer/handlers").Set("accessPolicy", "Read, Script");

                // security
                Section("system.webServer/security/requestFiltering").Set("allowDoubleEscaping", true);

                // remove "Powered By"
                Section("system.webServer/httpProtocol")
                    .GetCollection("customHeaders")
                    .Remove("name", "X-Powered-By")
                    .ConfigureElement("name", "Agility", add => add.Set("value", elviraHeaderValue));

                // enable implicit compression
                Section("system.webServer/urlCompression")
                    .Set("doStaticCompression", true)
                    .Set("doDynamicCompression", true);

                // configure auth
                DisableAllAuth();
                // Every scheme is switched off first, so no inherited setting leaves another
                // scheme active; anonymous access is then turned back on.
                Section("system.webServer/security/authentication/anonymousAuthentication")
                    .Enable(true);
                Section("system.webServer/security/authentication/windowsAuthentication")
                    .Enable(false);
            }

            /// <summary>
            /// Static-content location: read-only handler access, no default documents or listings,
            /// every custom header of this location cleared, static compression only, and anonymous
            /// access.
            /// </summary>
            public void ConfigureStaticContent()
            {
                // disable default docs and directory browsing
                Section("system.webServer/defaultDocument").Enable(false);
                Section("system.webServer/directoryBrowse").Enable(false);

                // only Read access
                Section("system.webServer/handlers").Set("accessPolicy", "Read");

                // remove all headers
                Section("system.webServer/httpProtocol")
                    .GetCollection("customHeaders").Clear();

                // enable static compression
                Section("system.webServer/urlCompression")
                    .Set("doStaticCompression", true);

                // configure auth
                DisableAllAuth();
                Section("system.webServer/security/authentication/anonymousAuthentication")
                    .Enable(true);
            }

            /// <summary>
            /// Locks a location down: access policy None, the handler list emptied, and all six
            /// authentication sections named in DisableAllAuth switched off.
            /// </summary>
            public void ConfigurePrivate()
            {
                // disable default docs and directory browsing
                Section("system.webServer/defaultDocument").Enable(false);
                Section("system.webServer/directoryBrowse").Enable(false);

                // no access, no handlers
                Section("system.webServer/handlers").Set("accessPolicy", "None").GetCollection().Clear();

                // configure auth
                DisableAllAuth();
            }

            /// <summary>
            /// Keeps anonymous and Windows authentication mutually exclusive: true requires Windows
            /// sign-in, false allows anonymous access.
            /// </summary>
            public void SetSecure(bool requireIntegratedAuth)
            {
                Section("system.webServer/security/authentication/anonymousAuthentication")
                    .Enable(!requireIntegratedAuth);
                Section("system.webServer/security/authentication/windowsAuthentication")
                    .Enable(requireIntegratedAuth);
            }

            /// <summary>
            /// Switches static content to max-age caching. For example, days = 7 stores the
            /// TimeSpan 7.00:00:00.
            /// </summary>
            public void SetCacheExpiration(int days)
            {
                ClientCache
                    .Set("cacheControlMode", "UseMaxAge")
                    .Set("cacheControlMaxAge", new TimeSpan(days, 0, 0, 0));
            }

            /// <summary>
            /// Writes a custom Cache-Control value on the same clientCache element.
            /// </summary>
            public void SetCustomCacheControl(string value)
            {
                ClientCache.Set("cacheControlCustom", value);
            }

            /// <summary>
            /// Turns off each of the six authentication sections; callers re-enable the ones they
            /// need afterwards.
            /// </summary>
            private void DisableAllAuth()
            {
                foreach(var auth in new[]
	                                {
	                                    "anonymousAuthentication",
	                                    "basicAuthentication",
	                                    "clientCertificateMappingAuthentication",
	                                    "digestAuthentication",
	                                    "iisClientCertificateMappingAuthentication",
										"windowsAuthentication"
	                                })
                {
                    Section("system.webServer/security/authentication/" + auth).Enable(false);
                }
                
            }

            /// <summary>
            /// The clientCache child of staticContent for this location, fetched through Section so
            /// the locked-section fallback applies.
            /// </summary>
            private ConfigurationElement ClientCache
            {
                get { return Section("system.webServer/staticContent").GetChildElement("clientCache"); }
            }

            /// <summary>
            /// Opens the section at _locationPath in the application's configuration, or in the
            /// site root's when deploying at root. A locked section cannot be written there, so it
            /// is reopened in applicationHost.config under a location built from the site name plus
            /// the original path, such as "Default Web Site/shop/img".
            /// </summary>
            private ConfigurationSection Section(string sectionPath)
            {
                var section = _iis.Server.GetWebConfiguration(_website, _isRootDeployment ? null : _appPath).GetSection(sectionPath, _locationPath);
                
                // if it's locked then take it from the
                // application host configuration instead
                if(section.IsLocked)
                {
                    section = _iis.Server.GetApplicationHostConfiguration().GetSection(sectionPath, _website + _path);
                }
                return section;
            }

            /// <summary>
            /// Wildcard "*" mapping with the name prefix "wildcard", one entry per eligible
            /// handler.
            /// </summary>
            public void RegisterWildcardScriptMap(Version requiredRuntimeVersion, IEnumerable<IIS.AspNetHandler> handlers)
            {
                RegisterHandler("wildcard", "*", handlers, requiredRuntimeVersion);
            }

            /// <summary>
            /// Maps "*" plus the extension, e.g. ".ashx" becomes "*.ashx", and uses the extension
            /// as the name prefix.
            /// </summary>
            public void RegisterScriptMap(string extension, Version requiredRuntimeVersion, IEnumerable<IIS.AspNetHandler> handlers)
            {
                RegisterHandler(extension, "*" + extension, handlers, requiredRuntimeVersion);
            }

            public void RegisterMimeType(string extension, string mimeType)
            {
                // this isn't needed under IIS7
            }

            /// <summary>
            /// Registers one IsapiModule mapping per eligible handler. Each name combines prefix,
            /// bitness and the major.minor runtime, e.g. "wildcard-&lt;bitness&gt;-4.0" for runtime
            /// 4.0.30319. The name is the key for ConfigureElement, so a rerun updates the same
            /// entry instead of adding a duplicate. Handlers sharing bitness and major.minor share
            /// a name, and the later one overwrites the earlier.
            /// </summary>
            private void RegisterHandler(string namePrefix, string path, IEnumerable<IIS.AspNetHandler> handlers, Version requiredRuntimeVersion)
            {
                var handlerCollection = Section("system.webServer/handlers").GetCollection();

                // !(a < b) keeps handlers whose runtime is equal to or above
                // requiredRuntimeVersion.
                foreach(var dll in handlers.Where(h => !(h.RuntimeVersion < requiredRuntimeVersion)))
                {
                    var hRuntimeMajorMinor = dll.RuntimeVersion.ToString(2);

                    var mappingName = namePrefix + "-" + dll.Bitness + "-" + hRuntimeMajorMinor;
                    // allow the ScriptMap to be overridden for this VDir only
                    handlerCollection.ConfigureElement("name", mappingName, element => element
                            .Set("path", path)
                            .Set("verb", "*")
                            .Set("modules", "IsapiModule")
                            .Set("scriptProcessor", dll.ScriptProcessor)
                            .Set("requireAccess", "Script")
                            // restrict mapping to the specific runtime version and bitness we expect
                            .Set("preCondition", "classicMode,runtimeVersionv" + hRuntimeMajorMinor + ",bitness" + dll.Bitness)
                        );
                }
            }
        }

        /// <summary>
        /// Extends the shared pool settings with the IIS pipeline mode; ConfigureAppPool uses it
        /// when it is passed this type.
        /// </summary>
        internal class AppPoolConfig : IIS.AppPoolConfig
        {
            public ManagedPipelineMode PipelineMode;
        }


        // created on first use, committed and released by CommitChanges
        private ServerManager _server;
        /// <summary>
        /// All lookups and edits, including those made through VDir and Location, go through this
        /// one instance, so they are saved together.
        /// </summary>
        private ServerManager Server
        {
            get
            {
                return _server ?? (_server = new ServerManager());
            }
        }

        /// <summary>
        /// Nothing is saved when no ServerManager was opened. Disposing and clearing the field
        /// makes later calls start from freshly loaded configuration.
        /// </summary>
        public void CommitChanges()
        {
            if(_server != null)
            {
                _server.CommitChanges();
                _server.Dispose();
                _server = null;
            }
        }

        /// <summary>
        /// Starting or stopping IIS as a whole is not provided here; callers get
        /// NotSupportedException.
        /// </summary>
        public void Stop() { throw new NotSupportedException(); }
        public void Start() { throw new NotSupportedException(); }

        // websiteRootPath is a site name
        public IIS.VirtualDir GetVirtualDir(string websiteRootPath, string name) { return new VDir(websiteRootPath, slash(name), this); }

        /// <summary>
        /// Explicit interface implementation, reachable only through an IISImpl reference.
        /// </summary>
        IIS.Location IISImpl.GetLocation(string websiteRootPath, string webPath, bool isRoot, bool isRootDeployment)
        {
            return new Location(websiteRootPath, webPath, isRoot, isRootDeployment, this);
        }

        // websiteRootPath is a site name
        public bool DoesVirtualDirExist(string websiteRootPath, string vdirName)
        {
            var site = Server.Sites[websiteRootPath];
            var name = slash(vdirName);
            return site.Applications[name] != null;
        }

        /// <summary>
        /// Performs the same check as DoesVirtualDirExist: whether the site has an application at
        /// the slash-prefixed path.
        /// </summary>
        public bool IsVirtualDirAnApplication(string websiteRootPath, string vdirName)
        {
            // according to MSDN, each virtual directory should map to an application; so, under 
            // IIS7, I just don't see how to do this check. If we are this deep, let's hope that 
            // there are no virtual directories without applications. 
            return Server.Sites[websiteRootPath].Applications[slash(vdirName)] != null;
        }

        /// <summary>
        /// Removes the application, then clears leftover location settings: every location path in
        /// its own configuration, and in applicationHost.config those at or under the
        /// site-plus-path location.
        /// </summary>
        public void RemoveVirtualDir(string websiteRootPath, string vdirName)
        {
            var site = Server.Sites[websiteRootPath];
            var name = slash(vdirName);
            var vdir = site.Applications[name];
            if(vdir != null)
            {
                site.Applications.Remove(vdir);
            }

            // it seems that there are few low-level bug in the Server object, 
            // which does not remove configuration keys

            // remove location paths from web.config
            var conf = Server.GetWebConfiguration(websiteRootPath, name);
            foreach(var path in conf.GetLocationPaths())
            {
                conf.RemoveLocationPath(path);
            }

            // remove location paths from application host
            var locationPath = websiteRootPath + name;
            // The trailing slash keeps sibling paths out. For site "Default Web Site" and name
            // "/shop", "Default Web Site/shop" and "Default Web Site/shop/img" are removed, while
            // "Default Web Site/shopping" stays.
            var locationPrefix = locationPath + "/";
            conf = Server.GetApplicationHostConfiguration();
            foreach(var path in conf.GetLocationPaths())
            {
                if(path == locationPath || path.StartsWithOrdinal(locationPrefix))
                {
                    conf.RemoveLocationPath(path);
                }
            }
        }

        /// <summary>
        /// Adds the application with its physical path and, when one is given, its pool. If an
        /// application already exists at that path, nothing changes, not even its pool.
        /// </summary>
        public void CreateWebApp(string websiteRootPath, string vdirName, string physicalPath, string poolName)
        {
            var site = Server.Sites[websiteRootPath];
            var name = slash(vdirName);
            var result = site.Applications[name];
            if(result == null)
            {
                result = site.Applications.Add(name, physicalPath);
                if(!string.IsNullOrEmpty(poolName))
                {
                    result.ApplicationPoolName = poolName;
                }
            }
        }

        /// <summary>
        /// Returns false, with both outputs null, when no application exists. Otherwise it captures
        /// the root physical path and pool name before removing the application, so the caller can
        /// record or restore them.
        /// </summary>
        public bool RemoveWebApp(string websiteRootPath, string vdirName, out string physicalPath, out string poolName)
        {
            physicalPath = null;
            poolName = null;

            var site = Server.Sites[websiteRootPath];
            var name = slash(vdirName);
            var webapp = site.Applications[name];
            if(webapp == null)
            {
                return false;
            }

            physicalPath = webapp.VirtualDirectories["/"].PhysicalPath;
            poolName = webapp.ApplicationPoolName;
            site.Applications.Remove(webapp);
            return true;
        }

        /// <summary>
        /// Expects the application to exist; the new pool assignment stays pending until
        /// CommitChanges.
        /// </summary>
        public void IsolateWebApp(string webSite, string webApp, string poolName)
        {
            // the assign the application to the pool
            Server.Sites[webSite].Applications[slash(webApp)].ApplicationPoolName = poolName;
        }

        /// <summary>
        /// Turns a name into an application path: "/" stays as it is and "shop" becomes "/shop".
        /// Any other input is prefixed as given, so names are expected without a leading slash.
        /// </summary>
        private static string slash(string name)
        {
            return name.Equals("/") ? name : "/" + name;
        }

        /// <summary>
        /// Returns true only when the pool was added, and false when it already existed.
        /// </summary>
        public bool GetOrCreateAppPool(string name)
        {
            // endure that we really have this application pool
            if(Server.ApplicationPools[name] != null)
            {
                return false;
            }

            Server.ApplicationPools.Add(name);
            return true;
        }

        /// <summary>
        /// Adds the site and commits at once, which also saves any other pending edits on the
        /// shared ServerManager. Returns true whenever no exception is thrown.
        /// </summary>
        public bool CreateWebsite(string webSite, string protocol, string bindingInfo, string webdir)
        {
            Server.Sites.Add(webSite, protocol, bindingInfo, webdir);
            Server.CommitChanges();
            return true;
        }

        /// <summary>
        /// Rewrites the first binding of the site whose name matches exactly, then commits at once.
        /// Returns the old binding information, e.g. "*:80:", so the caller can put it back.
        /// </summary>
        public string UpdateBinding(string webSite, string protocol, string bindingInfo)
        {
            var binding = Server.Sites.Where(w => w.Name.Equals(webSite)).FirstOrDefault().Bindings.FirstOrDefault();

            var previousBindingInfo = binding.BindingInformation;
            binding.BindingInformation = bindingInfo;

            Server.CommitChanges();
            return previousBindingInfo;
        }

        /// <summary>
        /// Removes the named site and commits at once.
        /// </summary>
        public bool DeleteWebsite(string webSite)
        {
            var site = Server.Sites[webSite];
            Server.Sites.Remove(site);
            Server.CommitChanges();
            return true;
        }

        /// <summary>
        /// Sets a pool's pipeline mode and runtime and returns the settings it had before. If the
        /// pool does not exist, it returns null and changes nothing.
        /// </summary>
        public IIS.AppPoolConfig ConfigureAppPool(string poolName, IIS.AppPoolConfig config)
        {
            var pool = Server.ApplicationPools[poolName];
            if(pool == null)
            {
                return null;
            }

            // Snapshot of the current settings. A runtime of "v4.0" has its leading "v" stripped
            // and parses to 4.0; an empty runtime, meaning no managed code, becomes null.
            var result = new AppPoolConfig
                             {
                                 PipelineMode = pool.ManagedPipelineMode,
                                 RuntimeVersion = string.IsNullOrEmpty(pool.ManagedRuntimeVersion) ? null : Version.Parse(pool.ManagedRuntimeVersion.Substring(1))
                             };

            // A plain IIS.AppPoolConfig carries no pipeline mode, so Integrated is used together
            // with its runtime version.
            var c = config as AppPoolConfig ?? new AppPoolConfig
                                                   {
                                                       PipelineMode = ManagedPipelineMode.Integrated,
                                                       RuntimeVersion = config.RuntimeVersion
                                                   };
            
            pool.ManagedPipelineMode = c.PipelineMode;
            // Written back as "v" plus major.minor, e.g. 4.0.30319 gives "v4.0", and null gives an
            // empty string. This mirrors the parsing above, so the returned snapshot can be passed
            // back in to restore the pool.
            pool.ManagedRuntimeVersion = c.RuntimeVersion == null ? string.Empty : "v" + c.RuntimeVersion.ToString(2);

            return result;
        }
        
        /// <summary>
        /// A missing pool is ignored.
        /// </summary>
        public void DeleteAppPool(string name)
        {
            var pool = Server.ApplicationPools[name];
            if(pool != null)
            {
                Server.ApplicationPools.Remove(pool);
            }
        }

        /// <summary>
        /// Lists the sites that have an http or https binding and skips the rest. The site name
        /// fills both of the first two values.
        /// </summary>
        public IIS.WebSite[] GetWebSites()
        {
            var sites = new List<IIS.WebSite>();
            foreach (var site in Server.Sites)
            {
                var url = WebSiteUrl(site);
                if (url != null)
                    sites.Add(new IIS.WebSite(site.Name, site.Name, url, GetPhysicalPath(site)));
            }
            return sites.ToArray();
        }

        /// <summary>
        /// Physical path of the root application's root directory, with environment variables such
        /// as %SystemDrive% expanded.
        /// </summary>
        private static string GetPhysicalPath(Site site)
        {
            var path = site.Applications["/"].VirtualDirectories["/"].PhysicalPath;
            return Environment.ExpandEnvironmentVariables(path);
        }

        private static string WebSiteUrl(Site site)
        {
            var binding = FirstWebBinding(site);
            if (binding == null)
                return null;

            var defaultPort = "https" == binding.Protocol ? 443 : 80;
            var port = binding.EndPoint.Port == defaultPort ? string.Empty : ":" + binding.EndPoint.Port;

            var host = string.IsNullOrEmpty(binding.Host) ? "localhost" : binding.Host;

            return binding.Protocol + "://" + host + port;
        }

        /// <summary>
        /// First binding, in order, whose protocol is exactly "http" or "https"; null if there is
        /// none.
        /// </summary>
        private static Binding FirstWebBinding(Site site)
        {
            foreach (var binding in site.Bindings)
            {
                if (binding.Protocol == "http" || binding.Protocol == "https")
                    return binding;
            }
            
            return null;
        }

        public bool Is32bitAppOnWin64 { get { return false; } }

        public string TranslateExistingWebSiteRootPath(string existingPath)
        {
            if(string.IsNullOrEmpty(existingPath))
            {
                return existingPath;
            }

            var match = Regex.Match(existingPath, @"^IIS://[^/]+/W3SVC/(\d+)/ROOT$", 
                RegexOptions.IgnoreCase | 
                RegexOptions.Compiled | 
                RegexOptions.Singleline | 
                RegexOptions.CultureInvariant);
            
            if(match.Success && match.Groups[1].Success)
            {
                var number = long.Parse(match.Groups[1].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture);
                foreach(var site in Server.Sites)
                {
                    if(site.Id == number)
                    {
                        return site.Name;
                    }
                }                
            }

            return existingPath;
        }
    }
}
