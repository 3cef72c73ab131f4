/*
 * Two flags for keying quotas by access token and by IP address; ByAccessToken starts as true.
 */
namespace ElviRa.Module.ApiRateLimit.Models
{
    public class PolicyKey
    {
        public bool ByAccessToken { get; set; } = true;
        public bool ByIpAddress { get; set; }
    }
}
