/*
 * Serves short-lived generated content, mainly images, from the ASP.NET cache. Cache stores the
 * bytes under a random name and returns a URL under cached.img. A later request to that URL has
 * its path info looked up in the cache and gets the bytes back, or a 404 once the entry has
 * lapsed.
 */
using System;
using System.Web;
using System.Web.Caching;
using ElviRa.Web;

namespace ElviRa.Web.Util {
    /// <summary>
    /// URL Handler to render an image from cache.
    /// </summary>
    public class CachedHandler : IHttpHandler {
        private static readonly string BaseUrl = "~/cached.img/";
        private static readonly TimeSpan CacheExpiration = TimeSpan.FromMinutes(2);

        void IHttpHandler.ProcessRequest(HttpContext context) {
            // So ASP.Net doesn't overwrite us:
            context.Response.TrySkipIisCustomErrors = true;

            // Any conditional request gets a 304 without checking the cache, since each cached
            // name is new per Cache call and its content is stored only once.
            if (context.Request.Headers["If-Modified-Since"] != null) {
                context.Response.StatusCode = (int) System.Net.HttpStatusCode.NotModified;
                context.Response.ContentType = null;
                context.Response.AddHeader("Content-Length", "0");
                return;
            }

            // PathInfo is the part after the handler path, such as "/<name>.png", so trimming the
            // slash yields the key built in Cache.
            string name = context.Request.PathInfo.TrimStart('/');
            ResponseInfo info = context.Cache.Get(name) as ResponseInfo;

            if (info == null) {
                context.Response.StatusCode = 404;
                context.Response.StatusDescription = "Not Cached";
                context.Response.ContentType = null;
                return;
            }

            context.Response.Cache.SetLastModified(DateTime.UtcNow);
            context.Response.ContentType = info.ContentType;
            context.Response.OutputStream.Write(info.Content, 0, info.Content.Length);
        }

        public static string Cache(string contentType, byte[] content) {
            // The GUID in N format is 32 hex digits without hyphens; an unlisted content type
            // gives a null extension, which concatenates as nothing.
            string name = Guid.NewGuid().ToString("N") + LookupExtension(contentType);
            ResponseInfo info = new ResponseInfo(contentType, content);

            // Sliding expiration: the entry stays while it keeps being fetched within two minutes
            // of the last access.
            HttpContext.Current.Cache.Add(
                name, 
                info, 
                null, 
                System.Web.Caching.Cache.NoAbsoluteExpiration, 
                CacheExpiration,
                CacheItemPriority.Normal, 
                null);

            string url = BaseUrl + name;
            return new V1Url(url).ToString();
        }
        
        private class ResponseInfo {
            public readonly string ContentType;
            public readonly byte[] Content;

            public ResponseInfo(string contentType, byte[] content) {
                this.ContentType = contentType;
                this.Content = content;
            }
        }

        private static string LookupExtension(string contentType) {
            switch (contentType) {
                case "image/png": return ".png";
                case "image/gif": return ".gif";
                case "image/bmp": return ".bmp";
                case "image/jpeg": return ".jpg";
                case "text/javascript": return ".js";
                default: return null;
            }
        }

        bool IHttpHandler.IsReusable {
            get { return true; }
        }
    }
}
