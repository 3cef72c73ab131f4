using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using IISOle;
using System.ServiceProcess;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Setup.Utility {
    internal sealed class IIS6:IISImpl {
        /// <summary>
        /// ADSI path of the node holding every application pool; GetAppPool builds the same prefix
        /// from a literal, so the two must change together.
        /// </summary>
        private const string AppPoolsMoniker = "IIS://localhost/W3SVC/AppPools";
        /// <summary>
        ///     From
        ///     http://groups.google.com/group/microsoft.public.inetserver.iis/browse_frm/thread/4348cf1f32cd90ab/40c78e00e33ca06f
        /// </summary>
        /// <param name="virtualpath"></param>
        /// <returns></returns>
        private static string GetPhysicalPath(string virtualpath) {
            string suffix = string.Empty;

            while(true) {
                //Try to get the directory entry based on the virtual path
                //for eg /Application1/virtual dir 1/Sub virtual dir under viritual dir 1
                if(DirectoryEntry.Exists(virtualpath)) {
                    using(DirectoryEntry vdir = new DirectoryEntry(virtualpath)) {
                        //Only virtual dirs have path property property 
                        //which will give the corresponding physical path
                        if(vdir.Properties.Contains("Path")) {
                            return (string) vdir.Properties["Path"][0] + suffix;
                        }
                    }
                }

                int i = virtualpath.LastIndexOf('/');

                //If no other / is found, we are at top level under application root and not 
                //under any virtual dir, as this starts wth /. Return null
                if(i <= 0 || virtualpath[i - 1] == ':' || virtualpath[i - 1] == '/') {
                    return null;
                }

                string folderName = virtualpath.Substring(i + 1);
                suffix = @"\" + folderName + suffix;
                virtualpath = virtualpath.Substring(0, i);
            }
        }

        /// <summary>
        /// Left empty: each method here commits its own entries, and VDir commits through its own
        /// CommitChanges.
        /// </summary>
        public void CommitChanges() {}


        /// <summary>
        /// Issues Stop only when the service is neither stopping nor stopped, so repeated calls are
        /// harmless. Exceptions from reading Status or from Stop are discarded. WaitForStatus has
        /// no timeout, so the call blocks until the service reports Stopped.
        /// </summary>
        public void Stop() {
            using(ServiceController servicecontroller = new ServiceController("W3SVC")) {
                try {
                    if(servicecontroller.Status != ServiceControllerStatus.StopPending &&
                       servicecontroller.Status != ServiceControllerStatus.Stopped) {
                        servicecontroller.Stop();
                    }
                } catch {}
                finally {
                    servicecontroller.WaitForStatus(ServiceControllerStatus.Stopped);
                }
            }
        }

        /// <summary>
        /// Mirrors Stop: Start is sent only when the service is not already starting or running.
        /// The finally block blocks with no timeout until W3SVC reports Running, even if Start
        /// threw.
        /// </summary>
        public void Start() {
            using(ServiceController servicecontroller = new ServiceController("W3SVC")) {
                try {
                    if(servicecontroller.Status != ServiceControllerStatus.StartPending &&
                       servicecontroller.Status != ServiceControllerStatus.Running) {
                        servicecontroller.Start();
                    }
                } catch {
                } finally {
                    servicecontroller.WaitForStatus(ServiceControllerStatus.Running);
                }
            }
        }

        private static DirectoryEntry GetRoot(string websiterootpath) {
            return new DirectoryEntry(websiterootpath);
        }

        private static DirectoryEntry GetDir(string websiterootpath, string vdirname) {
            return new DirectoryEntry(websiterootpath + "/" + vdirname);
        }

        IIS.VirtualDir IISImpl.GetVirtualDir(string websiterootpath, string vdirname) {
            // An empty or null name opens the site root entry itself. Any other name is opened or
            // created as a virtual directory. Either way the returned VDir owns the entry.
            return new VDir(string.IsNullOrEmpty(vdirname) ? GetRoot(websiterootpath) : GetVirtualDir(websiterootpath, vdirname));
        }

        /// <summary>
        /// The isRoot and isRootDeployment flags are not read. The web path is appended with no
        /// separator, so it must begin with '/'. Any missing segments below the deepest existing
        /// entry are created and committed.
        /// </summary>
        public IIS.Location GetLocation(string websiteRootPath, string webpath, bool isRoot, bool isRootDeployment) {
            return new VDir(GetVirtualDir(websiteRootPath + webpath));
        }

        /// <summary>
        /// Reuses the entry only when it is already an IIsWebVirtualDir. Any other entry under that
        /// name, such as a plain web directory, is removed first so Add does not collide with it.
        /// The new child is not committed here; callers such as CreateWebApp persist it with their
        /// own CommitChanges.
        /// </summary>
        private DirectoryEntry GetVirtualDir(string websiterootpath, string vdirname) {
            if(DoesVirtualDirExist(websiterootpath, vdirname)) {
                return GetDir(websiterootpath, vdirname);
            }

            RemoveVirtualDir(websiterootpath, vdirname);

            using(DirectoryEntry website = GetRoot(websiterootpath)) {
                return website.Children.Add(vdirname, "IIsWebVirtualDir");
            }
        }

        private static DirectoryEntry GetVirtualDir(string webpath) {
            // Holds the missing segments, deepest first. Popping them later creates each parent
            // before its children.
            var pendingChildren = new Stack<string>();

            // For ".../ROOT/a/b" with only ROOT present, "b" then "a" are pushed. The loop stops
            // at ROOT, and the second loop adds "a" under ROOT, then "b" under "a". The result is
            // null when no level down to the host exists.
            while(!DirectoryEntry.Exists(webpath)) {
                int i = webpath.LastIndexOf('/');

                if(i <= 0 || webpath[i - 1] == ':' || webpath[i - 1] == '/') {
                    return null;
                }

                string vdirname = webpath.Substring(i + 1);
                pendingChildren.Push(vdirname);
                webpath = webpath.Substring(0, i);
            }

            var location = new DirectoryEntry(webpath);
            while(pendingChildren.Count > 0) {
                DirectoryEntry newChild = location.Children.Add(pendingChildren.Pop(), "IIsWebVirtualDir");
                // The child is committed before it is used as a parent, so the next level is added
                // under a persisted entry in the metabase.
                location.CommitChanges();
                newChild.CommitChanges();
                // Each intermediate parent is disposed once its child is created. Only the deepest
                // entry is returned, and the caller owns it.
                location.Dispose();
                location = newChild;
            }
            return location;
        }

        /// <summary>
        /// Any exception from the existence check, such as a malformed path or an unreachable
        /// metabase, is reported as "does not exist".
        /// </summary>
        private static bool DoesWebDirExist(string websiterootpath, string vdirname) {
            try {
                return DirectoryEntry.Exists(websiterootpath + "/" + vdirname);
            } catch(Exception) {
                return false;
            }
        }

        /// <summary>
        /// Only true for IIsWebVirtualDir entries. A web directory with the same name exists but
        /// yields false, which makes GetVirtualDir replace it.
        /// </summary>
        public bool DoesVirtualDirExist(string websiterootpath, string vdirname) {
            if(!DoesWebDirExist(websiterootpath, vdirname)) {
                return false;
            }

            using(DirectoryEntry vdir = GetDir(websiterootpath, vdirname)) {
                return vdir.SchemaClassName == "IIsWebVirtualDir";
            }
        }

        public bool IsVirtualDirAnApplication(string websiterootpath, string vdirname) {
            // The existence check comes first, so the GetVirtualDir call below always opens the
            // existing entry and never creates one.
            if(!DoesVirtualDirExist(websiterootpath, vdirname)) {
                return false;
            }

            using(DirectoryEntry vdir = GetVirtualDir(websiterootpath, vdirname)) {
                // Any status other than 2 (not defined) from AppGetStatus2 counts as an application.
                return !((int) vdir.Invoke("AppGetStatus2") == 2);
            }
        }

        /// <summary>
        /// Removes whatever entry has this name, whatever its schema class. Nothing happens when it
        /// is absent or the check throws.
        /// </summary>
        public void RemoveVirtualDir(string websiterootpath, string vdirname) {
            if(DoesWebDirExist(websiterootpath, vdirname)) {
                using(DirectoryEntry root = GetRoot(websiterootpath))
                    using(DirectoryEntry virdir = GetDir(websiterootpath, vdirname)) {
                        root.Children.Remove(virdir);
                    }
            }
        }

        public void CreateWebApp(string websiterootpath, string vdirname, string appname, string poolname) {
            // May create the virtual directory, and the single CommitChanges below persists both
            // that creation and the application properties. A null appname or poolname leaves the
            // corresponding property as it is.
            using(DirectoryEntry vdir = GetVirtualDir(websiterootpath, vdirname)) {
                vdir.Invoke("AppCreate2", new object[] {2});
                if(appname != null) {
                    vdir.Properties["AppFriendlyName"][0] = appname;
                }
                if(poolname != null) {
                    vdir.Properties["AppPoolID"][0] = poolname;
                }
                vdir.CommitChanges();
            }
        }

        /// <summary>
        /// The friendly name and pool are read before AppDelete so a caller can recreate the
        /// application later. Both out values stay null and the method returns false when the
        /// directory is not an application.
        /// </summary>
        public bool RemoveWebApp(string websiterootpath, string vdirname, out string appname, out string poolname) {
            appname = null;
            poolname = null;

            if(!IsVirtualDirAnApplication(websiterootpath, vdirname)) {
                return false;
            }

            using(DirectoryEntry vdir = GetVirtualDir(websiterootpath, vdirname)) {
                appname = (string) vdir.Properties["AppFriendlyName"][0];
                // AppPoolID may be absent, and SafeContains turns a failing lookup into "absent"
                // instead of an exception.
                if(SafeContains(vdir, "AppPoolID")) {
                    poolname = (string) vdir.Properties["AppPoolID"][0];
                }
                vdir.Invoke("AppDelete");
            }
            return true;
        }

        /// <summary>
        /// Moves an existing application to another pool. The directory is created first if it is
        /// missing or is not a virtual directory.
        /// </summary>
        public void IsolateWebApp(string webSite, string webApp, string poolName) {
            using(DirectoryEntry vdir = GetVirtualDir(webSite, webApp)) {
                vdir.Properties["AppPoolID"][0] = poolName;
                vdir.CommitChanges();
            }
        }

        /// <summary>
        /// Returns false when the pool already exists and leaves it untouched. It returns true only
        /// after adding and committing a new IIsApplicationPool. The using statement accepts the
        /// null result for a missing pool.
        /// </summary>
        public bool GetOrCreateAppPool(string name) {
            using(DirectoryEntry existing = GetAppPool(name))
                if(existing != null) {
                    return false;
                }

            using(DirectoryEntry apppools = new DirectoryEntry(AppPoolsMoniker))
                using(DirectoryEntry apppool = apppools.Children.Add(name, "IIsApplicationPool")) {
                    apppool.CommitChanges();
                }
            return true;
        }

        /// <summary>
        /// No pool settings are written on this platform; the requested config is returned as is.
        /// </summary>
        public IIS.AppPoolConfig ConfigureAppPool(string poolName, IIS.AppPoolConfig config) {
            return config;
        }

        public void DeleteAppPool(string name) {
            using(DirectoryEntry apppools = new DirectoryEntry(AppPoolsMoniker))
                using(DirectoryEntry apppool = GetAppPool(name)) {
                    // A pool is removed only when it exists and EnumAppsInPool returns an empty
                    // array. A pool still serving applications is kept without error.
                    if(apppool != null && ((Array) apppool.Invoke("EnumAppsInPool")).Length == 0) {
                        apppools.Children.Remove(apppool);
                    }
                }
        }

        /// <summary>
        /// Returns null for a missing pool, otherwise a new entry that the caller must dispose.
        /// </summary>
        private static DirectoryEntry GetAppPool(string name) {
            string poolpath = "IIS://localhost/W3SVC/AppPools/" + name;

            if(!DirectoryEntry.Exists(poolpath)) {
                return null;
            }
            return new DirectoryEntry(poolpath);
        }

        /// <summary>
        /// Wraps one metabase entry for both the virtual-directory and location roles, and owns it:
        /// Dispose releases it. Property setters only stage values, so callers must call
        /// CommitChanges afterwards; the Path setter is the exception.
        /// </summary>
        internal class VDir: IIS.VirtualDir, IDisposable, IIS.Location {
            private readonly DirectoryEntry _vdir;
            public VDir(DirectoryEntry vdir) {
                _vdir = vdir;
            }

            public void Dispose() {
                _vdir.Dispose();
            }

            public string Path {
                get { return (string) _vdir.Properties["Path"][0]; }
                set {
                    _vdir.Properties["Path"][0] = value;
                    _vdir.CommitChanges();
                }
            }

            private IEnumerable<IIS.ScriptMapEntry> ScriptMaps {
                get {
                    // Copies the multi-valued ScriptMaps property into an array first. Each string
                    // is then wrapped in a ScriptMapEntry as the sequence is enumerated.
                    return new TransformEnumerable<object, IIS.ScriptMapEntry>(new ArrayList(_vdir.Properties["ScriptMaps"]).ToArray(), entry => new IIS.ScriptMapEntry((string) entry));
                }
            }

            public IEnumerable<IIS.AspNetHandler> AspNetHandlers {
                get {
                    List<IIS.AspNetHandler> result = new List<IIS.AspNetHandler>();

                    // Keeps the handler of every ".aspx" mapping, compared case-sensitively.
                    // Several entries give several handlers.
                    foreach(IIS.ScriptMapEntry scriptMap in ScriptMaps) {
                        if(scriptMap.Extension == ".aspx") {
                            result.Add(new IIS.AspNetHandler(scriptMap.HandlerPath));
                        }
                    }

                    // A directory with no .aspx mapping is treated as ASP.NET not being
                    // registered, so callers never receive an empty handler list.
                    if(result.Count == 0) {
                        throw new ApplicationException("ASP.NET is not registered in IIS");
                    }

                    return result.ToArray();
                }
            }

            private void ClearPropertyValue(string property) {
                // Assigning an empty array drops every value of a multi-valued property, such as
                // all custom headers.
                _vdir.Properties[property].Value = new object[0];
            }

            private void SetPropertyValue(string property, object value) {
                // Overwrites only the first value and does not commit.
                _vdir.Properties[property][0] = value;
            }

            private void AddPropertyValue(string property, object value) {
                // Skips values already present, so registering the same script or MIME mapping
                // twice leaves one entry.
                if(!_vdir.Properties[property].Contains(value)) {
                    _vdir.Properties[property].Add(value);
                }
            }

            public void CommitChanges() {
                _vdir.CommitChanges();
            }

            /// <see cref="http://www.iis.net/ConfigReference/system.applicationHost/sites/site/application"/>
            public void ConfigureApplication(bool isIntegratedAuth, string elviraHeaderValue) {
                // Sets up a scriptable ASP.NET application: read and script access, no write,
                // execute or source access, default documents, compression and cleared custom
                // headers.
                SetPropertyValue("ContentIndexed", false);
                SetPropertyValue("EnableDefaultDoc", true);
                SetPropertyValue("DefaultDoc", "default.aspx, index.html");
                SetPropertyValue("EnableDirBrowsing", false);
                SetPropertyValue("AccessWrite", false);
                SetPropertyValue("AccessSource", false);
                SetPropertyValue("AccessRead", true);
                SetPropertyValue("AccessExecute", false);
                SetPropertyValue("AccessScript", true);
                ClearPropertyValue("HttpCustomHeaders");
                SetPropertyValue("DoStaticCompression", true);
                SetPropertyValue("DoDynamicCompression", true);
                // AuthFlags is zeroed before the individual anonymous and NTLM switches, so only
                // the methods set after it stay enabled.
                SetPropertyValue("AuthFlags", 0);
                SetPropertyValue("AuthAnonymous", true);
                SetPropertyValue("AuthNTLM", isIntegratedAuth);
            }

            /// <see cref="http://www.iis.net/ConfigReference/system.applicationHost/sites/site/application"/>
            public void ConfigureStaticContent() {
                // Unlike ConfigureApplication, this disables scripts and default documents and
                // sets only static compression. AuthNTLM is not touched, but the AuthFlags reset
                // before AuthAnonymous still applies.
                SetPropertyValue("ContentIndexed", false);
                SetPropertyValue("EnableDefaultDoc", false);
                SetPropertyValue("EnableDirBrowsing", false);
                SetPropertyValue("AccessWrite", false);
                SetPropertyValue("AccessSource", false);
                SetPropertyValue("AccessRead", true);
                SetPropertyValue("AccessExecute", false);
                SetPropertyValue("AccessScript", false);
                ClearPropertyValue("HttpCustomHeaders");
                SetPropertyValue("DoStaticCompression", true);
                SetPropertyValue("AuthFlags", 0);
                SetPropertyValue("AuthAnonymous", true);
            }

            /// <see cref="http://www.iis.net/ConfigReference/system.applicationHost/sites/site/application"/>
            public void ConfigurePrivate() {
                // Removes read, script and execute access and zeroes AuthFlags, so the directory
                // serves nothing. ContentIndexed, compression and headers keep their current
                // values.
                SetPropertyValue("EnableDefaultDoc", false);
                SetPropertyValue("EnableDirBrowsing", false);
                SetPropertyValue("AccessWrite", false);
                SetPropertyValue("AccessSource", false);
                SetPropertyValue("AccessRead", false);
                SetPropertyValue("AccessExecute", false);
                SetPropertyValue("AccessScript", false);
                SetPropertyValue("AuthFlags", 0);
            }

            /// <see cref="http://www.iis.net/ConfigReference/system.applicationHost/sites/site/application"/>
            public void SetSecure(bool requireIntegratedAuth) {
                // Anonymous and NTLM are always set opposite, so exactly one of them ends up
                // enabled.
                SetPropertyValue("AuthAnonymous", !requireIntegratedAuth);
                SetPropertyValue("AuthNTLM", requireIntegratedAuth);
            }

            public void SetCacheExpiration(int days) {
                // The period is written as seconds in hexadecimal after "D, ". For 7 days,
                // 7*24*60*60 = 604800 seconds, which gives "D, 0x93A80".
                SetPropertyValue("HttpExpires", String.Format("D, 0x{0:X}", days*24*60*60));
            }

            public void SetCustomCacheControl(string value) {
                SetPropertyValue("CacheControlCustom", value);
            }

            public void RegisterWildcardScriptMap(Version requiredRuntimeVersion, IEnumerable<IIS.AspNetHandler> handlers) {
                foreach(IIS.AspNetHandler handler in handlers) {
                    // Adds one "*" mapping per handler, ending in 0, whereas RegisterScriptMap
                    // entries end in 1. Exact duplicates are skipped, and nothing is committed
                    // here.
                    string scriptmap = String.Format("*,{0},0", handler.ScriptProcessor);
                    AddPropertyValue("ScriptMaps", scriptmap);
                }
            }

            public void RegisterScriptMap(string extension, Version requiredRuntimeVersion, IEnumerable<IIS.AspNetHandler> handlers) {
                foreach(IIS.AspNetHandler handler in handlers) {
                    // For extension ".ashx" and script processor P this adds ".ashx,P,1", once per
                    // handler, skipping any identical string already present.
                    string scriptmap = String.Format("{0},{1},1", extension, handler.ScriptProcessor);
                    AddPropertyValue("ScriptMaps", scriptmap);
                }
            }

            public void RegisterMimeType(string extension, string mimeType) {
                PropertyValueCollection mimemap = _vdir.Properties["MimeMap"];

                // An existing mapping for the extension, matched case-insensitively, is changed in
                // place and no second entry is added. Otherwise a new MimeMapClass entry is
                // appended. Neither path commits.
                foreach(IISMimeType entry in mimemap) {
                    if(entry.Extension.EqualsIgnoringCase(extension)) {
                        entry.MimeType = mimeType;
                        return;
                    }
                }
                IISMimeType obj = new MimeMapClass();
                obj.Extension = extension;
                obj.MimeType = mimeType;
                mimemap.Add(obj);
            }
        }

        private static bool SafeContains(DirectoryEntry entry, string property) {
            try {
                // Any exception from Contains is reported as the property being absent.
                return entry.Properties.Contains(property);
            } catch(Exception) {
                //WORKAROUND for .NET 2.0 bug
                return false;
            }
        }

        private static string WebSiteUrl(DirectoryEntry site) {
            bool secure = false;
            // Uses the first plain binding, falling back to the first secure binding with https.
            // It returns null when the site has neither.
            PropertyValueCollection bindings = site.Properties["ServerBindings"];
            if(bindings.Count == 0) {
                bindings = site.Properties["SecureBindings"];
                secure = true;
            }
            if(bindings.Count == 0) {
                return null;
            }

            string protocol = secure ? "https://" : "http://";
            string[] ss = ((string) bindings[0]).Split(':');
            string port = string.Empty;
            if(ss[1] != string.Empty) {
                string defport = secure ? "443" : "80";
                if(ss[1] != defport) {
                    port = ":" + ss[1];
                }
            }
            string domain = "localhost";
            if(ss[2] != string.Empty) {
                domain = ss[2];
            }
            return protocol + domain + port;
        }

        public IIS.WebSite[] GetWebSites() {
            List<IIS.WebSite> result = new List<IIS.WebSite>();

            using(DirectoryEntry server = new DirectoryEntry("IIS://localhost/W3SVC")) {
                // Only IIsWebServer children count. Sites without a binding are skipped. The ROOT
                // path under each site is resolved to a physical folder, which can be null when no
                // Path is found.
                foreach(DirectoryEntry site in server.Children) {
                    if(site.SchemaClassName == "IIsWebServer") {
                        string name = (string) site.Properties["ServerComment"][0];
                        string dirpath = site.Path + "/ROOT";
                        string url = WebSiteUrl(site);
                        if(string.IsNullOrEmpty(url)) {
                            continue;
                        }
                        string physicalpath = GetPhysicalPath(dirpath);
                        result.Add(new IIS.WebSite(name, dirpath, url, physicalpath));
                    }
                }
            }
            return result.ToArray();
        }

        public bool Is32bitAppOnWin64 {
            get {
                using(DirectoryEntry apppools = new DirectoryEntry(AppPoolsMoniker)){
                    // Reports false when the AppPools node lacks the setting, or when SafeContains
                    // throws.
                    return SafeContains(apppools, "Enable32bitAppOnWin64") && (bool) apppools.Properties["Enable32bitAppOnWin64"][0];
                }
            }
        }

        public string TranslateExistingWebSiteRootPath(string existingPath) {
            // Site root paths need no translation here and are returned unchanged.
            return existingPath;
        }

        /// <summary>
        /// Creating sites is not available here; this method and the two after it always throw
        /// NotSupportedException.
        /// </summary>
        public bool CreateWebsite(string webSite, string protocol, string bindingInfo, string webdir) {
            throw new System.NotSupportedException();
        }

        public string UpdateBinding(string webSite, string protocol, string bindingInfo) {
            throw new System.NotSupportedException();
        }

        public bool DeleteWebsite(string webSite) {
            throw new System.NotSupportedException();
        }
    }
}
