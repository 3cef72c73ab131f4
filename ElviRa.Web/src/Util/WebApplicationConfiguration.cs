/*
 * Exposes the application's URLs, paths and settings. Only ServerBaseUrl reads the injected config
 * reader. The path members read ASP.NET runtime and hosting statics, and StaticContentVirtualPath
 * and SvgBundle read the static Configuration class, so those members need a running ASP.NET host.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.Routing;
using ElviRa.SystemConfig;
using ElviRa.Utility;

namespace ElviRa.Web.Util
{
    [ExcludeFromCodeCoverage]
    public class WebApplicationConfiguration : IWebApplicationConfiguration, IWebApplicationProperties
    {
        private readonly IConfigReader _configReader;

        public WebApplicationConfiguration(IConfigReader configReader)
        {
            _configReader = configReader;
        }

        public string ServerBaseUrl {
            // A missing "ServerBaseUrl" setting gives an empty string rather than null.
            get { return _configReader.GetString("ServerBaseUrl", ""); }
        }

        public string ApplicationVirtualPath {
            // The virtual path always ends with a slash. For example, "/app" becomes "/app/" and a
            // root "/" stays "/".
            get { return VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath); }
        }

        public string ApplicationPhysicalPath {
            get { return HttpRuntime.AppDomainAppPath; }
        }

        public string GetPhysicalPathOf(string relativePath) {
            // Path.Combine returns relativePath unchanged when it is rooted, so only unrooted
            // paths end up under the application folder.
            return Path.Combine(ApplicationPhysicalPath, relativePath);
        }

        public string StaticContentVirtualPath {
            // When no "Static" setting exists, static content is served from the application's own
            // virtual path, which ends with a slash.
            get { return Configuration.GetString("Static", ApplicationVirtualPath); }
        }

        public string SvgBundle {
            get { return Configuration.GetString("SvgBundle"); }
        }

        public string MapPath(string virtualPath)
        {
            return HostingEnvironment.MapPath(virtualPath);
        }
    }
}
