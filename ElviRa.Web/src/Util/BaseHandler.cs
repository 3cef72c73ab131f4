/*
 * An abstract base for ASP.NET HTTP handlers. ProcessRequest stores the context, applies the
 * subclass's content type and logs the caller in, then hands off to InternalProcessRequest.
 * Failures become plain-text error responses: a ClientHttpException carries its own status, a
 * ThreadAbortException is swallowed, and anything else is logged and answered with 500. Helpers
 * let subclasses reject HTTP methods, answer 304 from an ETag, and read raw request data through
 * the worker request. IsReusable is false, so ASP.NET does not reuse an instance for another
 * request, and the stored Context and cached section belong to one request.
 */
using System;
using System.Net;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Util
{
    using Services = ElviRa.Services;
    public abstract class BaseHandler : IHttpHandler
    {
        public abstract string ContentType { get; }

        /// <summary>
        /// When true, Authenticate logs in with Security.Ticket; when false, it uses
        /// Security.TicketWithNoDelegate.
        /// </summary>
        public virtual bool AcceptDelegatedAuth => true;

        protected HttpContext Context { get; private set; }

        protected HttpRequest Request => Context.Request;

        protected HttpResponse Response => Context.Response;

        protected HttpServerUtility Server => Context.Server;

        protected Services Services => Global.Services;

        protected ElviRa.Meta.IMetaModel MetaModel => Global.MetaModel;

        /// <summary>
        /// Read from the worker request rather than Request.QueryString, so it comes back as one
        /// string and is not split into name/value pairs.
        /// </summary>
        protected string RawQueryString => WorkerRequest.GetQueryString();

        protected string ApplicationPath => Request.ApplicationPath;

        public string BasePath => Request.FilePath;

        private HttpRuntimeSection _httpRuntimeSection;

        protected HttpRuntimeSection HttpRuntimeSection
        {
            get
            {
                // Loaded once per handler from the application root's configuration. If the
                // section is missing or of another type, the field stays null and is looked up
                // again on the next access.
                if(_httpRuntimeSection == null)
                {
                    var configuration = WebConfigurationManager.OpenWebConfiguration("~");
                    object section = configuration.GetSection("system.web/httpRuntime");         
                    _httpRuntimeSection = section as HttpRuntimeSection;
                }
                return _httpRuntimeSection;
            }
        }

        protected HttpWorkerRequest WorkerRequest => (HttpWorkerRequest)((IServiceProvider)Context).GetService(typeof(HttpWorkerRequest));

        protected abstract void InternalProcessRequest();

        public bool IsReusable => false;

        public void ProcessRequest(HttpContext context)
        {
            try
            {
                Initialize(context);
                SetContentType();
                // A caller already named by single sign-on gets 403, since the identity is known
                // but refused; any other caller gets 401 with challenge headers. The base versions
                // of both throw, so InternalProcessRequest runs only after a successful login
                // unless a subclass overrides DemandAuthentication.
                if(!Authenticate())
                {
                    if(Web.Security.IsSingleSignOn && !string.IsNullOrEmpty(Web.Security.SSOIdentityName))
                    {
                        AccessDenied();
                    }
                    else
                    {
                        DemandAuthentication();
                    }
                }
                InternalProcessRequest();
            }
            catch(ClientHttpException e)
            {
                ErrorResponse(e.StatusCode, e.Message, e.InnerException);
            }
            catch(System.Threading.ThreadAbortException)
            {
            }
            catch(Exception e)
            {
                // The base ErrorResponse writes only the fixed text, so exception details reach
                // the log but not the response body.
                Global.Log(e);
                ErrorResponse(HttpStatusCode.InternalServerError, "Server Error", e);
            }
        }

        protected void SetContentType()
        {
            var contentType = ContentType;
            if(contentType != null)
            {
                Response.ContentType = contentType;
            }
        }

        protected virtual void ErrorResponse(HttpStatusCode errorcode, string errortext, Exception ex)
        {
            Response.ClearContent();
            Response.StatusCode = (int)errorcode;
            Response.ContentType = "text/plain";
            Response.Output.WriteLine(errortext);
        }

        private void Initialize(HttpContext context)
        {
            Context = context;
            // Lets the handler's own error status and body reach the client instead of IIS error
            // pages; it is set before InternalInitialize, so errors during subclass setup are
            // covered too.
            Response.TrySkipIisCustomErrors = true;
            InternalInitialize();
        }

        protected virtual void InternalInitialize() { }

        protected void InvalidMethodErrorResponse(string methods)
        {
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.AddHeader("Allow", methods + ",OPTIONS");

            // For OPTIONS, the Allow header goes out with 200 and Response.End stops the request
            // by a ThreadAbortException, which ProcessRequest swallows; other methods reach the
            // 405. For example, "GET,POST" yields "Allow: GET,POST,OPTIONS".
            if(Request.HttpMethod == "OPTIONS")
            {
                Response.ClearContent();
                Response.StatusCode = 200;
                Response.End();
            }

            throw new ClientHttpException(HttpStatusCode.MethodNotAllowed);
        }

        protected virtual bool Authenticate()
        {
            try
            {
                Services.LogIn(AcceptDelegatedAuth ? Security.Ticket : Security.TicketWithNoDelegate);
                return true;
            }
            catch(SecurityException) { }
            // Only a SecurityException is turned into false; any other exception goes on to the
            // 500 handling in ProcessRequest.
            return false;
        }

        // WWW-Authenticate needs to be set only with a 401 response.
        // https://developer.mozilla.org/en-US/docs/Web/HTTP/Headers/WWW-Authenticate
        protected virtual void DemandAuthentication()
        {
            AddWwwAuthenticate();
            throw new ClientHttpException(HttpStatusCode.Unauthorized);
        }

        // Adds the WWW-Authenticate headers, which need to be set only with a 401 response.
        // https://developer.mozilla.org/en-US/docs/Web/HTTP/Headers/WWW-Authenticate
        private void AddWwwAuthenticate()
        {
            foreach ( AuthenticationHeaderValue item in new HttpContextWrapper(Context).GetWwwAuthenticateHeaders() )
            {
                Response.Headers.Add("WWW-Authenticate", item.ToString());
            }
        }

        // Sends an HTTP 403 response.
        private void AccessDenied()
        {
            throw new ClientHttpException(HttpStatusCode.Forbidden);
        }

        protected string RequestEtag => WorkerRequest.GetKnownRequestHeader(31);

        protected void RespondCached()
        {
            Response.StatusCode = 304;
            // The null content type, zero Content-Length and suppressed content together make a
            // 304 with no body.
            Response.ContentType = null;
            Response.AddHeader("Content-Length", "0");
            Response.SuppressContent = true;
        }

        /// <summary>
        /// Sends key as the response's ETag, cached privately; when the browser already holds that
        /// tag it answers 304 and returns true.
        /// </summary>
        protected bool RespondCachedIfEtag(string key)
        {
            var etag = "\"" + key + "\"";
            // The ETag and private caching are set even when the tags differ, so the browser can
            // cache the full response under that tag. For example, key abc is sent as "abc" in
            // quotes.
            Response.Cache.SetCacheability(HttpCacheability.Private);
            Response.AddHeader("ETag", etag);
            // The comparison is exact, so a request header listing several tags, or a weak tag,
            // does not match.
            if (RequestEtag != etag)
            {
                return false;
            }
            RespondCached();
            return true;
        }

        // Determines by checking the url if it contains oauth term. 
        public static bool IsOauthEndpoint()
        {
            // Matches "oauth" anywhere in the absolute URI in any case, query string included. It
            // reads HttpContext.Current rather than the handler's Context, which lets it be called
            // as a static method.
            if ( HttpContext.Current.Request.Url.AbsoluteUri.ContainsIgnoringCase("oauth") )
            {
                return true;
            }
            return false;
        }
    }
}
