/*
 * Two-state health result that Newtonsoft's StringEnumConverter writes as its member name instead
 * of its number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ElviRa.Web.Api.HealthCheck;

[JsonConverter(typeof(StringEnumConverter))]
public enum HealthCheckStatus
{
    Healthy,
    Unhealthy
}
