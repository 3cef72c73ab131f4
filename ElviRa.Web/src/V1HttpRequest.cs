/*
 * Exposes the current ASP.NET request's indexer, server variables and form keys through
 * IHttpRequest, reading HttpContext.Current on each access.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;

namespace ElviRa.Web {
	public class V1HttpRequest : IHttpRequest {
		public string this[string key] => HttpContext.Current.Request[key];
        public NameValueCollection ServerVariables => HttpContext.Current.Request.ServerVariables;
        public IEnumerable<string> AllFormKeys => HttpContext.Current.Request.Form.AllKeys;
    }
}
