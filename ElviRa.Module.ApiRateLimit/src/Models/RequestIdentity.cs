/*
 * Identifies a caller by client IP and bearer header value. TrackingHandler keys its dictionary on
 * it through RequestIdentityComparer.
 */
using System.Collections.Concurrent;
using System.Web;
using Newtonsoft.Json;
using ElviRa.Module.ApiRateLimit.Repository;

namespace ElviRa.Module.ApiRateLimit.Models
{
    public class RequestIdentity
    {
        public string ClientIp { get; set; }
        public string AccessToken { get; set; }
    }
}
