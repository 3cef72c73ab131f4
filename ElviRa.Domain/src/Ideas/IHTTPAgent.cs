/*
 * Post sends a URL with name-value parameters and returns a dictionary. Get takes a URL and
 * activation code and returns an object.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace ElviRa.Domain.Ideas
{
    public interface IHTTPAgent
    {
        IDictionary Post(string url, NameValueCollection parameters);
        object Get(string url, String activationCode);
    }
}
