/*
 * Serves health probes over HTTP from a fixed table of named checks, run one at a time or all
 * together, with names matched case-insensitively. Every request runs the checks afresh. The
 * single-check route returns 200 with the serialized result, 503 when that result is unhealthy,
 * and 404 for an unknown name. The aggregate route returns an overall status plus each result
 * keyed by check name, answering 500 when any check is unhealthy.
 */
using System;
using System.Collections.Generic;
using System.Web.Http;
using Newtonsoft.Json.Linq;

namespace ElviRa.Web.Api.HealthCheck 
{
    [RoutePrefix("api/HealthCheck")]
    public class HealthCheckController : ApiController, ElviRa.Infrastructure.IDontRequireAuthorization
    {
        const string SQLConnectionCheckName = "SQLConnection";
        const string MemoryCheckName = "Memory";
        Dictionary<string, IHealthCheck> checks;
        
        private IHttpActionResult getHealthCheckStatus(IHealthCheck healthCheck)
        {
            var result = healthCheck.Check();
            if (result.Status == HealthCheckStatus.Unhealthy)
            {
                return Content(System.Net.HttpStatusCode.ServiceUnavailable, JObject.FromObject(result));
            }
            return Ok(JObject.FromObject(result));
        }

        public HealthCheckController(SQLConnectionHealthCheck sqlConnectionHealthCheck, MemoryHealthCheck memoryHealthCheck)
        {
            // Case-insensitive keys let a request for api/HealthCheck/memory find the Memory
            // check.
            checks = new Dictionary<string, IHealthCheck>(StringComparer.OrdinalIgnoreCase);
            checks.Add(SQLConnectionCheckName, sqlConnectionHealthCheck);
            checks.Add(MemoryCheckName, memoryHealthCheck);
        }

        [HttpGet]
        [Route("")]
        [Route("All")]
        public IHttpActionResult AllResults()
        {
            // The status starts healthy and can only degrade: one unhealthy result makes the whole
            // response unhealthy, and later healthy results cannot restore it.
            var overallStatus = HealthCheckStatus.Healthy;
            var dataDictionary = new Dictionary<string, HealthCheckResult>();

            foreach (var check in checks)
            {
                var result = check.Value.Check();
                if (result.Status == HealthCheckStatus.Unhealthy)
                {
                    overallStatus = HealthCheckStatus.Unhealthy;
                }
                dataDictionary.Add(check.Key, result);
            }

            var data = new JObject(new JProperty("Status", overallStatus),
                           new JProperty("Checks", JObject.FromObject(dataDictionary)));

            if(overallStatus == HealthCheckStatus.Healthy)
            {
                return Ok(data);
            }
            return Content(System.Net.HttpStatusCode.InternalServerError, data);
        }

        [HttpGet]
        [Route("{healthCheckName}")]
        public IHttpActionResult GetHealthCheck(string healthCheckName)
        {
            IHealthCheck healthCheck;
            // The null test comes first because Dictionary.TryGetValue throws on a null key.
            if (healthCheckName == null || !checks.TryGetValue(healthCheckName, out healthCheck))
            {
                return NotFound();
            }
            return getHealthCheckStatus(healthCheck);
        }
    }
}
