/*
 * Turns a URL string into an absolute Uri. Null or empty gives null. A "~/" path is joined to the
 * base application URL when one is set, after trimming '~' and '/' from both ends ("~/a/b/"
 * becomes "a/b"). Anything else is parsed directly as a URI.
 */
using System;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Util
{
    public class AbsoluteUrlResolver : IAbsoluteUrlResolver
    {
        private readonly IUrlContext _urlContext;

        public AbsoluteUrlResolver(IUrlContext urlContext)
        {
            _urlContext = urlContext;
        }

        public Uri GetAbsoluteUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            if (url.StartsWithOrdinal("~/") && _urlContext.BaseApplicationUrl != null)
            {
                return new Uri(_urlContext.BaseApplicationUrl, url.Trim('~', '/'));
            }
            
            return new Uri(url);
        }
    }
}
