/*
 * Holds the outcome of a bulk command run, with per-action counts for created, modified and
 * operated-on assets, failed commands and query results. These are gathered into a summary that
 * records timing and can send its non-empty counts to telemetry. Count uses -1 for "never filled".
 * The summary keeps a default result object for any action it is not given, so its result
 * properties are never null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.AssetRepository.Helpers;
using ElviRa.AssetRepository.Bulk.YamlCommands;
using ElviRa.EventTracing;

namespace ElviRa.AssetRepository.Bulk
{
    public class ProcessBulkCommandActionResult
    {
        /// <summary>
        /// -1 marks a result that was never filled. Tracing skips it, because only counts above
        /// zero are reported.
        /// </summary>
        public int Count { get; set; } = -1;
    }

    public class ProcessBulkCommandFailuresResult : ProcessBulkCommandActionResult
    {
        public IList<object> Commands { get; set; } = new List<object>();
    }

    class ProcessBulkCommandFullResult : ProcessBulkCommandActionResult
    {
        public IList<string> OidTokens { get; set; } = new List<string>();        
    }

    public class ProcessBulkCommandQueryResult : ProcessBulkCommandActionResult
    {
        public readonly List<ResultMetaData> ResultMetaData = new List<ResultMetaData>() { };
        public ProcessBulkCommandQueryResult() { }

        /// <summary>
        /// Each result set adds its items to Results and its metadata to ResultMetaData, in list
        /// order.
        /// </summary>
        public ProcessBulkCommandQueryResult(IList<MetaResultForProjection> resultSets)
        {
            foreach (var resultSet in resultSets)
            {
                AddResult(resultSet.resultItems as IEnumerable<object>);
                this.ResultMetaData.AddRange(resultSet.resultMetaData);
            }
        }
        
        /// <summary>
        /// Results builds a new array on every read, enumerating the chained Concat sequence.
        /// </summary>
        private IEnumerable<object> _results = new List<object>();
        public object[] Results => _results.ToArray();
        private void AddResult(IEnumerable<object> results)
        {
            _results = _results.Concat(results);
            // Count counts result sets, not items. The first set moves it from -1 to 1, and each
            // later set adds one. For example, three sets of ten items give Count 3 and thirty
            // entries in Results. With no result sets, Count stays -1.
            if (Count == -1)
            {
                Count = 1;
                return;
            }

            Count++;
        }
    }

    public class ProcessBulkCommandResultSummary
    {
        public Guid RequestId { get; }
        public DateTime CreatedDate { get; }
        public DateTime CompletedDate { get; }
        public TimeSpan Duration { get; }
        
        public double DurationSeconds => Duration.TotalSeconds;

        public bool Complete { get; }

        public bool Processing { get; } = true;

        public ProcessBulkCommandActionResult AssetsCreated { get; } = new ProcessBulkCommandFullResult();
        public ProcessBulkCommandActionResult AssetsModified { get; } = new ProcessBulkCommandFullResult();
        public ProcessBulkCommandActionResult AssetsOperatedOn { get; } = new ProcessBulkCommandFullResult();
        public ProcessBulkCommandFailuresResult CommandFailures { get; } = new ProcessBulkCommandFailuresResult();
        public ProcessBulkCommandQueryResult QueryResult { get; } = new ProcessBulkCommandQueryResult();

        /// <summary>
        /// A null argument leaves the default empty result in place. assetsCreated has no default
        /// value, but a null passed for it is handled the same way.
        /// </summary>
        public ProcessBulkCommandResultSummary(DateTime createdDate,
            ProcessBulkCommandActionResult assetsCreated,
            ProcessBulkCommandActionResult assetsModified = null,
            ProcessBulkCommandActionResult assetsOperatedOn = null,
            ProcessBulkCommandQueryResult queryResult = null,
            ProcessBulkCommandFailuresResult commandFailures = null)
        {
            RequestId = Guid.NewGuid();
            CreatedDate = createdDate;
            // Completion is stamped when the summary is built, so Duration runs from createdDate
            // up to construction. Because it is compared with UtcNow, createdDate must be UTC for
            // the difference to be meaningful.
            CompletedDate = DateTime.UtcNow;
            Duration = CompletedDate.Subtract(CreatedDate);

            if (assetsCreated != null)
            { AssetsCreated = assetsCreated; }
            if (assetsModified != null)
            { AssetsModified = assetsModified; }
            if (assetsOperatedOn != null)
            { AssetsOperatedOn = assetsOperatedOn; }
            if (commandFailures != null)
            { CommandFailures = commandFailures; }
            if (queryResult != null)
            { QueryResult = queryResult; }

            // Processing starts true through its initializer and is cleared here, so any
            // constructed summary reads complete and not processing.
            Complete = true;
            Processing = false;
        }

        public void TraceProcessBulkCommandResultSummary(string prefix)
        {
            // Reflection picks every public property whose type derives from
            // ProcessBulkCommandActionResult, which includes CommandFailures and QueryResult. Each
            // positive Count is reported under a key such as prefix + ".AssetsCreated".
            foreach (var propertyInfo in GetType().GetProperties())
            {
                if (typeof(ProcessBulkCommandActionResult).IsAssignableFrom(propertyInfo.PropertyType))
                {
                    var actionResult = (ProcessBulkCommandActionResult) propertyInfo.GetValue(this, null);
                    if (actionResult.Count > 0)
                        TelemetryTransactionTrace.AddContext(prefix + "." + propertyInfo.Name, actionResult.Count);
                }
            }
        }
    }

}
