/*
 * Reports the managed heap size and garbage collection counts for each generation as data, always
 * with a Healthy status because no threshold is applied.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Api.HealthCheck
{
    public class MemoryHealthCheck : IHealthCheck
    {
        public HealthCheckResult Check()
        {
            // Passing false means no collection is forced first, so the figure is an
            // approximation.
            var allocated = GC.GetTotalMemory(false);
            var data = new Dictionary<string, object>()
            {
                { "AllocatedBytes", allocated },
                { "Gen0Collections", GC.CollectionCount(0) },
                { "Gen1Collections", GC.CollectionCount(1) },
                { "Gen2Collections", GC.CollectionCount(2) },
            };
            return HealthCheckResult.Healthy("Informational: Define threshold to report unhealthy", data);
        }
    }
}
