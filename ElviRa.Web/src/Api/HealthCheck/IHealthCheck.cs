/*
 * Runs a health check synchronously and returns a HealthCheckResult.
 */
namespace ElviRa.Web.Api.HealthCheck;

public interface IHealthCheck
{
    HealthCheckResult Check();
}
