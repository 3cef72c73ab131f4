/*
 * A narrow view of the request: an indexer by key, server variables, and all form keys.
 */
using System.Collections.Specialized;
using System.Collections.Generic;

namespace ElviRa.Web;

public interface IHttpRequest
{
    string this[string key] { get; }
    NameValueCollection ServerVariables { get; }
    IEnumerable<string> AllFormKeys { get; }
}
