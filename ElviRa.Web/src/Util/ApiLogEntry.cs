/*
 * Holds one API request record whose lower-case property names become the JSON keys when
 * serialized, with the request start time stamped when the entry is built.
 */
using System;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Util
{
    // Warning! ApiLogEntry properties must stay lower-case to match JSON conventions.
    public class ApiLogEntry
    {
        public ApiLogEntry(string member, string endpoint, string body)
        {
            this.member = member;
            this.endpoint = endpoint;
            this.body = body;
            // The time is taken in UTC when the entry is constructed and formatted by the
            // ToIso8601 extension.
            requeststart = DateTime.UtcNow.ToIso8601();
        }

        public string requeststart { get; set; }
        public string member { get; set; }
        public string endpoint { get; set; }
        public string body { get; set; }
    }
}
