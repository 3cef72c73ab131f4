/*
 * Immutable outcome of one health check, created through the Healthy and Unhealthy factories
 * because the full constructor is private.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Api.HealthCheck
{
    public struct HealthCheckResult
    {
        HealthCheckResult(HealthCheckStatus status, string description = "", IReadOnlyDictionary<string, Object> data = null, Exception exception = null)
        {
            Status = status;
            // A blank or whitespace description falls back to the status name, so Healthy() gets
            // the description Healthy.
            Description = String.IsNullOrWhiteSpace(description) ? status.ToString() : description;
            Data = data;
            HealthCheckException = exception;
        }

        public HealthCheckStatus Status { get; }
        public string Description { get; }
        public object Data { get; }
        public Exception HealthCheckException { get; }

        /// <summary>
        /// Healthy results never carry an exception; only Unhealthy accepts one.
        /// </summary>
        public static HealthCheckResult Healthy(string description = "",IReadOnlyDictionary<string,Object> data = null )
        {
            return new HealthCheckResult(HealthCheckStatus.Healthy, description, data);
        }

        public static HealthCheckResult Unhealthy(string description = "", IReadOnlyDictionary<string, Object> data = null, Exception exception = null)
        {
            return new HealthCheckResult(HealthCheckStatus.Unhealthy, description, data, exception);
        }

    }


}
