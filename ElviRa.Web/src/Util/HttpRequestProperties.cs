/*
 * Holds a request's URL, application path and authentication attempts. A null attempts argument
 * keeps the initial empty list, so AuthAttempts is never null.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web;

namespace ElviRa.Web.Util
{
    public class HttpRequestProperties
    {
        public IEnumerable<AuthAttempt> AuthAttempts { get; private set; } = new List<AuthAttempt>();

        public HttpRequestProperties(Uri url, string applicationPath, IEnumerable<AuthAttempt> authAttempts)
        {
            Url = url;
            ApplicationPath = applicationPath;
            AuthAttempts = authAttempts ?? AuthAttempts;
        }

        public Uri Url { get; private set; }
        public string ApplicationPath { get; private set; }
    }
}
