/*
 * Runs queued IUpdate objects against the datamart in the order they were added. For each one,
 * RunUpdate executes every pre-update index statement, asks PartitionKeys for the keys to run on,
 * executes the update statement once per key, and logs the elapsed time. An update with no
 * partition query still runs once, with a null key.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using log4net;

namespace ElviRa.Morpheus.Loaders
{
    public class UpdateLoader
    {
        protected readonly DatamartConnection DatamartConnection;
        private readonly ILog _log;
        private readonly IList<IUpdate> _updates = new List<IUpdate>();

        public UpdateLoader(DatamartConnection loadToConnection, ILog log)
        {
            _log = log;
            DatamartConnection = loadToConnection;
        }

        public void Add(IUpdate updater)
        {
            _updates.Add(updater);
        }

        public void RunUpdate()
        {
            var stopWatch = new Stopwatch();
            foreach (var update in _updates)
            {
                _log.InfoFormat("\tUpdating {0}", update.TableName);
                stopWatch.Start();

                if (_log.IsDebugEnabled)
                {
                    _log.DebugFormat("Begin Pre-update Indexes");
                }
                foreach (var createIndex in update.PreUpdateIndexes())
                {
                    if(_log.IsDebugEnabled)
                    {
                       _log.DebugFormat("Creating index {0}", createIndex);
                    }
                    DatamartConnection.Execute(createIndex);    
                }

                // ToList reads every key and disposes the reader before any update statement runs
                // on the connection.
                foreach (var key in PartitionKeys(update).ToList())
                {
                    if (_log.IsDebugEnabled)
                    {
                        _log.DebugFormat("Executing Update Statement {0}", key);
                    }
                    
                    DatamartConnection.Execute(update.UpdateStatement(), key);    
                }

                _log.InfoFormat("\t{0} update finished in {1}", update.TableName, stopWatch.Elapsed);
                // Reset after each update so that the next update's elapsed time starts from zero.
                stopWatch.Reset();
            }
        }

        private IEnumerable<object> PartitionKeys(IUpdate update)
        {
            var query = update.PartitionQuery();
            // A null query means the update is not partitioned, so one null key is yielded and the
            // statement runs exactly once.
            if (query == null)
            {
                yield return null;
                yield break;
            }
            using (var reader = DatamartConnection.Query(query))
            {
                while (reader.Read())
                {
                    yield return reader[0];
                }
            }
        }
    }
}
