using System;
using System.Web;
using System.Web.Caching;
using System.Web.Mvc;

namespace ElviRa.Web.Framework {
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class CacheFilterAttribute : ActionFilterAttribute {
        private readonly HttpCacheability _cacheability;

        public CacheFilterAttribute(HttpCacheability cacheability) {
            _cacheability = cacheability;
        }

        public override void OnActionExecuted(ActionExecutedContext filterContext) {
            // Only results other than EmptyResult or error status codes get these headers: max-age of 365 days
            // (31,536,000 seconds) with no absolute expiry.
            if(filterContext.IsSuccessful()) {
                var cache = filterContext.HttpContext.Response.Cache;
                cache.SetCacheability(_cacheability);
                cache.SetExpires(Cache.NoAbsoluteExpiration);
                cache.SetMaxAge(TimeSpan.FromDays(365));
            }
        }
    }
}
