/*
 * Models an application URL as a UriBuilder for scheme, host, port and path plus a separate
 * UrlParameters collection for the query, and rebuilds the full string on each render. Strings
 * starting with "~/" are resolved to absolute form and flagged known-relative. Such URLs take
 * scheme, host and port from the current BaseApplicationUrl at render time and print as path plus
 * query. Other URLs print as path plus query when they share the base's scheme, host and port, and
 * as an absolute URI otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;
using ElviRa.Utility;
using System.Web.UI;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Util;

namespace ElviRa.Web {
    public sealed class V1Url : IJsonSerializable {
        private readonly UriBuilder _uri;
        private readonly bool _knownRelative;

        /// <summary>
        /// A bare Uri is flagged known-relative, so only its path is kept when rendering.
        /// </summary>
        public V1Url(Uri uri) : this(uri, true) { }

        public V1Url(Uri uri, bool knownRelative) {
            _uri = new UriBuilder(uri);
            // The query moves into Parameters and is cleared from _uri, so Parameters alone
            // supplies query values.
            Parameters = new UrlParameters(_uri.Query);
            _uri.Query = null;
            _knownRelative = knownRelative;
        }
        public V1Url(string urlstring) : this(AbsoluteUrl(urlstring), urlstring.StartsWithOrdinal("~/")) { }
        public V1Url() : this("~/Default.aspx") { }
        /// <summary>
        /// Used by Clone: the given parameters are kept as they are, not reparsed from the Uri.
        /// </summary>
        private V1Url(Uri uri, UrlParameters urlparameters, bool knownRelative) {
            _uri = new UriBuilder(uri);
            Parameters = urlparameters;
            _knownRelative = knownRelative;
        }

        /// <summary>
        /// UrlContext.Current must be set whenever a V1Url is built from a string.
        /// </summary>
        private static Uri AbsoluteUrl(string url) {
            return new AbsoluteUrlResolver(UrlContext.Current).GetAbsoluteUrl(url);
        }

        /// <summary>
        /// Read on every render, so known-relative URLs follow the current context rather than the
        /// one at construction.
        /// </summary>
        private static Uri BaseApplicationUrl { get { return UrlContext.Current.BaseApplicationUrl; } }

        public Uri FullUri { get { return UriBuilder.Uri; } }

        private UriBuilder UriBuilder {
            get { 
                // Known-relative: a new builder on the base URL takes only the stored path.
                // Otherwise _uri itself is returned with its Query rewritten.
                UriBuilder bldr = _knownRelative ? new UriBuilder(BaseApplicationUrl) { Path = _uri.Path } : _uri;
                string qs = Parameters.ToString();
                // An empty parameter string sets Query to null, so no bare '?' is printed.
                bldr.Query = (qs.Length > 0) ? qs : null;
                return bldr;
            }
        }

        public readonly UrlParameters Parameters = new UrlParameters();

        public string LocalPath {
            get {
                return _uri.Path;
            }
            set {
                _uri.Path = value;
            }
        }

        public void SetParameter(string name, string value) {
            Parameters[name] = value;
        }

        public override string ToString() {
            return uriToString(UriBuilder);
        }
        /// <summary>
        /// Equality and hashing go through the rendered string, so a V1Url also equals any object
        /// whose ToString matches, such as the same URL as a plain string.
        /// </summary>
        public override bool Equals(object obj) {
            return obj != null && this.ToString().Equals(obj.ToString());
        }
        public override int GetHashCode() {
            return this.ToString().GetHashCode();
        }
        public V1Url Clone() {
            // Parameters are copied, so editing the clone's parameters leaves this instance
            // unchanged.
            return new V1Url(_uri.Uri, new UrlParameters(Parameters), _knownRelative);
        }
        /// <summary>
        /// Each property is read in its own try, so one failure does not hide the others; the parts
        /// are joined with &lt;br/&gt; for the exception message.
        /// </summary>
        private static string debuggerString(UriBuilder bldr) {
            string Host = null;
            string Path = null;
            string Port = null;
            string Query = null;
            string Scheme = null;
            string UserName = null;
            string AbsolutePath = null;
            try { Host = bldr.Host; } catch { }
            try { Path = bldr.Path; } catch { }
            try { Port = bldr.Port.ToString(); } catch { }
            try { Query = bldr.Query; } catch { }
            try { Scheme = bldr.Scheme; } catch { }
            try { UserName = bldr.UserName; } catch { }
            try { AbsolutePath = bldr.Uri.AbsolutePath; } catch { }
            string ret = "";
            if (!String.IsNullOrEmpty(Host))
                ret = ret + "<br/>Host: " + Host;
            if (!String.IsNullOrEmpty(Path))
                ret = ret + "<br/>Path: " + Path;
            if (!String.IsNullOrEmpty(Port))
                ret = ret + "<br/>Port: " + Port;
            if (!String.IsNullOrEmpty(Query))
                ret = ret + "<br/>Query: " + Query; 
            if (!String.IsNullOrEmpty(Scheme))
                ret = ret + "<br/>Scheme: " + Scheme; 
            if (!String.IsNullOrEmpty(UserName))
                ret = ret + "<br/>UserName: " + UserName; 
            if (!String.IsNullOrEmpty(AbsolutePath))
                ret = ret + "<br/>AbsolutePath: " + AbsolutePath;
            return ret;
        }
        private string uriToString(UriBuilder bldr) {
            try {
                Uri uri = bldr.Uri;
                if (_knownRelative) {
                    return uri.PathAndQuery;
                }
                else {
                    Uri baseUri = BaseApplicationUrl;
                    if (uri.Scheme == baseUri.Scheme && uri.Host == baseUri.Host && uri.Port == baseUri.Port) {
                        return uri.PathAndQuery;
                    }
                    else {
                        return uri.AbsoluteUri;
                    }
                }
            } catch (Exception e) {
                string message = "Bad values in UriBuilder: " + debuggerString(bldr);
                throw new Exception(message, e);
            }
        }

        #region backward compatibility

        /// <summary>
        /// Works on the raw string, adding '&amp;' if any '?' occurs and '?' otherwise. E.g.
        /// ("/p?a=1", "x y", null) gives "/p?a=1&amp;x+y".
        /// </summary>
        public static string AddQueryParameter(string url, string name, string value) {
            StringBuilder bldr = new StringBuilder(url, 2048);
            bool hasOtherParams = url.IndexOf('?') >= 0;
            bldr.Append(hasOtherParams ? '&' : '?');
            bldr.Append(HttpUtility.UrlEncode(name));
            if (value != null) {
                bldr.Append('=');
                bldr.Append(HttpUtility.UrlEncode(value));
            }
            return bldr.ToString();
        }

        #endregion

        #region extensions for functionality

        public void AddParameters(UrlParameters parameters) {
            Parameters.Add(parameters);
        }

        #endregion

        #region IJsonSerializable Members

        void IJsonSerializable.Serialize(JsonWriter writer) {
            writer.Write(ToString());
        }

        #endregion

        /// <summary>
        /// Null or empty fails and absolute URIs pass; "~/" paths pass only while a base
        /// application URL exists. "/x" fails both tests.
        /// </summary>
        public static bool IsWellFormed(string url) {
            if (String.IsNullOrEmpty(url))
                return false;
            if (Uri.IsWellFormedUriString(url, System.UriKind.Absolute))
                return true;
            return url.StartsWithOrdinal("~/") && BaseApplicationUrl != null;
        }
    }

    /// <summary>
    /// Query parameters keyed case-insensitively; the dictionary is created lazily, so an untouched
    /// instance renders as an empty string.
    /// </summary>
    public class UrlParameters : IEnumerable {
        private IDictionary<string, string> _params;

        public UrlParameters() { }

        public UrlParameters(UrlParameters other) {
            Add(other);
        }

        public UrlParameters(string query) {
            if (String.IsNullOrEmpty(query))
                return;
            // UriBuilder.Query keeps its leading '?', which is stripped first.
            query = query.WithoutLeading('?');
            foreach (string pair in query.Split('&')) {
                string l, r;
                // Pairs with '=' store the name and decoded value; others store the name with a
                // null value. Later duplicates win: "a=1&A=2" keeps one entry with value 2.
                if (pair.SplitSuffix('=', out l, out r)) {
                    SetValue(HttpUtility.UrlDecode(l), HttpUtility.UrlDecode(r));
                }
                else {
                    Add(HttpUtility.UrlDecode(l));
                }
            }
        }

        /// <summary>
        /// Names and values are URL-encoded, and a null value prints the name alone: a="x y" gives
        /// "a=x+y" and flag=null gives "flag", joined by '&amp;' in dictionary order.
        /// </summary>
        public override string ToString() {
            if (_params == null)
                return String.Empty;
            StringBuilder result = new StringBuilder(400);
            int count = 0;
            foreach (string key in _params.Keys) {
                if (count > 0) result.Append("&");
                result.Append(HttpUtility.UrlEncode(key));
                string value = _params[key];
                if (value != null) {
                    result.Append("=");
                    result.Append(HttpUtility.UrlEncode(value));
                }
                count++;
            }
            return result.ToString();
        }

        public IEnumerator GetEnumerator() {
            // Creates the dictionary so that an empty instance still enumerates; the items are
            // KeyValuePair<string, string>.
            EnsureParameters();
            return _params.GetEnumerator();
        }

        /// <summary>
        /// The getter returns null both for a missing name and for a name-only entry.
        /// </summary>
        public string this[string key] {
            get {
                if (_params == null)
                    return null;
                if (_params.ContainsKey(key))
                    return _params[key];
                return null;
            }

            set {
                // Setting null removes the name; on an instance with no dictionary it does nothing
                // at all.
                if (_params == null && value == null)
                    return;
                EnsureParameters();
                if (value == null) {
                    _params.Remove(key);
                }
                else {
                    _params[key] = value;
                }
            }
        }

        public void SetValue(string key, string value) {
            this[key] = value;
        }
        public void Remove(string key) {
            this[key] = null;
        }
        public void Add(UrlParameters rhs) {
            if (rhs == null || rhs._params == null)
                return;
            EnsureParameters();
            foreach (string key in rhs._params.Keys) {
                // Overwrites any existing value for the name, as the other Add overloads do.
                _params[key] = rhs._params[key];
            }
        }
        public void Add(string name) {
            Add(name, null);
        }
        /// <summary>
        /// Unlike the indexer, a null value here keeps the name as a name-only entry.
        /// </summary>
        public void Add(string name, string value) {
            EnsureParameters();
            _params[name] = value;
        }
        /// <summary>
        /// OrdinalIgnoreCase makes "Page" and "page" one entry, and the later write wins.
        /// </summary>
        private void EnsureParameters() {
            if (_params == null) {
                _params = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
        }
    }
}
