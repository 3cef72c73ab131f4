/*
 * Checks that the database can be reached by resolving the data store and running a one-row select
 * against the SystemConfig table, then reports the elapsed time in whole milliseconds. Any
 * exception along the way, including one from resolving the store, becomes an Unhealthy result
 * that carries it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ElviRa.Data;
using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Web.Api.HealthCheck
{
    public class SQLConnectionHealthCheck : IHealthCheck
    {
        ILocatorFor<IDataStore> _dataStoreLocator;

        public SQLConnectionHealthCheck(ILocatorFor<IDataStore> datastoreLocator)
        {
            _dataStoreLocator = datastoreLocator;
        }
        public HealthCheckResult Check()
        {
            try
            {
                var statement = new SimpleSelectStatement("SystemConfig") { TopOne = true };
                // The timer starts before the data store is resolved, so the measured time covers
                // resolution as well as the query.
                var timer = Stopwatch.StartNew();
                var dataStore = _dataStoreLocator.Resolve();
                var batch = new Batch();
                batch.Statements.Add(statement);
                dataStore.Execute(batch);
                timer.Stop();
                var elapsed = timer.Elapsed;

                var data = new Dictionary<string, object>()
                {
                    { "RunTimeMilliseconds", Convert.ToInt32(elapsed.TotalMilliseconds) }
                };

                return HealthCheckResult.Healthy("", data);
            }
            catch (Exception ex)
            {
                return HealthCheckResult.Unhealthy("The database could not be reached", null, ex);
            }
           
        }
    }
}
