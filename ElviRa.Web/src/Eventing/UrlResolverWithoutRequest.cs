/*
 * Builds MVC and Web API URLs when there is no real HTTP request. Each call creates a UrlHelper
 * over a stub HttpContext and empty RouteData. The stub supplies just enough for route generation:
 * a localhost GET request rooted at the application's virtual path, an HTTP_HOST variable, an
 * empty header collection and a response that leaves paths unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using ElviRa.Web.Models;

namespace ElviRa.Web.Eventing
{
    public class UrlResolverWithoutRequest : IUrlResolverWithoutRequest
    {
        /// <summary>
        /// A new helper and stub context are created on every access, so calls share no state.
        /// </summary>
        private UrlHelper Helper => new UrlHelper(new RequestContext(new StubHttpContext(), new RouteData()));

        public string MvcActionUrl(string actionName, string controllerName, object routeValues)
        {
            return Helper.Action(actionName, controllerName, routeValues);
        }

        public string MvcRouteUrl(string routeName, object routeValues)
        {
            return Helper.RouteUrl(routeName, routeValues);
        }

        public string HttpRouteUrl(string routeName, object routeValues)
        {
            return Helper.HttpRouteUrl(routeName, routeValues);
        }

        /// <summary>
        /// Resolves the app-relative path against the virtual root, for example
        /// "/app/assetdetail.v1" when the application runs under "/app".
        /// </summary>
        public string AssetPermalinkBaseUrl => VirtualPathUtility.ToAbsolute("~/assetdetail.v1");

        protected class StubHttpContext : HttpContextBase
        {
            public override IDictionary Items { get; } = new Dictionary<string,object>();

            private readonly HttpRequestBase _request = new StubHttpRequest();
            public override HttpRequestBase Request
            {
                get { return _request; }
            }

            public override object GetService(Type serviceType)
            {
                // Every service lookup through this context returns null.
                return null;
            }

            private readonly HttpResponseBase _response = new StubHttpResponse();
            public override HttpResponseBase Response
            {
                get { return _response; }
            }

            private class StubHttpRequest : HttpRequestBase
            {
                public override string ApplicationPath
                {
                    get { return HttpRuntime.AppDomainAppVirtualPath; }
                }
                public override Uri Url
                {
                    get
                    {
                        var builder = new UriBuilder("http", "localhost", 80, ApplicationPath);
                        return builder.Uri;
                    }
                }

                public override NameValueCollection ServerVariables
                {
                    get { return new NameValueCollection(StringComparer.OrdinalIgnoreCase){{ "HTTP_HOST", "localhost" }}; }
                }

                public override string HttpMethod => "GET";

                public override NameValueCollection Headers { get; } = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
            }
            private class StubHttpResponse : HttpResponseBase
            {
                /// <summary>
                /// The virtual path is returned unchanged, so generated URLs get no path modifier
                /// added.
                /// </summary>
                public override string ApplyAppPathModifier(string virtualPath)
                {
                    return virtualPath;
                }
            }
        }
    }
}
