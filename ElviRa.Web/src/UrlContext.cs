using System;
using System.Web;
using ElviRa.Web.Util;
using Locator = ElviRa.ServiceLocator.Locator;

namespace ElviRa.Web
{
    public class UrlContext : IUrlContext
    {
        /// <summary>
        /// An assigned override wins for every caller; otherwise each read wraps the current
        /// HttpContext in a new instance.
        /// </summary>
        public static IUrlContext Current
        {
            get { return _currentOverride ?? new UrlContext(System.Web.HttpContext.Current); }
            set { _currentOverride = value; }
        }
        public static IUrlContext _currentOverride;

        private readonly HttpContext _context;
        private readonly IWebApplicationConfiguration _appConfig;
        private static readonly object _baseurlkey = new object(); 
        
        private UrlContext(HttpContext context)
        {
            _context = context;
            _appConfig = Locator.Resolve<IWebApplicationConfiguration>();
        }

        /// <summary>
        /// Cached in the request's Items under a private key object, so the base address is built
        /// at most once per request.
        /// </summary>
        public Uri BaseApplicationUrl
        {
            get
            {
                Uri url = (Uri)_context.Items[_baseurlkey];
                return url ?? (Uri)(_context.Items[_baseurlkey] = AbsoluteUriBuilder.Uri);
            }
        }

        private UriBuilder AbsoluteUriBuilder
        {
            get
            {
                string serverBaseUrl = _appConfig.ServerBaseUrl;
                // With no configured base URL the address is rebuilt from the request: scheme and
                // host from the URL, port from the Host header when it carries one, so "host:8100"
                // gives port 8100 even if the request URL reports another port.
                if (string.IsNullOrEmpty(serverBaseUrl))
                {
                    // For load testing, everything including the database, application layers, and the webserver are on
                    // the same server. So load testing infrastructure can't tell the different systems apart if they 
                    // share a port.  Taking the port from the host header allows, e.g., a static file server at port
                    // 8100 to be used with the dynamic web server at port 80.

                    Uri requestUrl = _context.Request.Url;
                    string[] hostParts = _context.Request.ServerVariables["HTTP_HOST"].Split(':');

                    // A Host header with a non-numeric port makes int.Parse throw here.
                    return new UriBuilder(requestUrl.Scheme, requestUrl.Host,
                                          hostParts.Length > 1 ? int.Parse(hostParts[1]) : requestUrl.Port, AppPath);
                }
                else
                {
                    // For deployment, explicitly indicate the base URL that end-users should use to access ElviRa.

                    return new UriBuilder(serverBaseUrl) {Path = AppPath};
                }
            }
        }

        /// <summary>
        /// Always ends in a slash, so "/app" becomes "/app/" and relative paths resolve under the
        /// application.
        /// </summary>
        private string AppPath
        {
            get { return VirtualPathUtility.AppendTrailingSlash(_context.Request.ApplicationPath); }
        }
    }
}
