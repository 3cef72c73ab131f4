/*
 * Deletes, or only counts, data older than a set retention period across bridge and fact tables,
 * and logs the total. PurgeOldData stops early for a partial load or when no retention is set.
 * Otherwise it passes the same retention days and dry-run flag to each table's Purge and adds up
 * the counts they return.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ElviRa.Morpheus.Loaders;
using log4net;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus
{
	public class DataPurger
	{
		private readonly ILog _log;
		private readonly Options _options;
		private readonly PurgeSetting _purgeSetting;

		public DataPurger(ILog log, Options options, PurgeSetting purgeSetting)
		{
			_log = log;
			_options = options;
			_purgeSetting = purgeSetting;
		}

		public void PurgeOldData(ITableRegistry registry)
		{
			// Any entry in ImportsToDo means only some tables are being loaded, so the purge stops
			// before it touches any table.
			if (_options.ImportsToDo.Any())
			{
				_log.Info("Data purge skipped. Purge is not supported when running a partial load.");
				return;
			}
			
			int? retentionDays = _purgeSetting.RetentionDays;
			if (retentionDays == null)
				return; // Purging not configured

			// Any Purge value other than Force gives a dry run, so rows are deleted only when
			// Force is chosen.
			bool isDryRun = _options.Purge != Options.PurgeOptions.Force;
			_log.InfoFormat("Begin Data Purge ({0})", isDryRun ? "Dry Run" : "Actual");

			Stopwatch watch = new Stopwatch();
			watch.Start();

			long totalResults = 0;

			// Get a complete list of this loader's bridge and fact tables to iterate through.
			List<TableLoader> tables =
				registry.Bridges().Cast<TableLoader>()
					.Concat(registry.Facts())
					.Concat(registry.NonSpecificationFacts())
					.Concat(registry.CalculatedNonSpecificationFacts())
					.ToList();
			

			foreach (TableLoader table in tables)
			{
				totalResults += table.Purge(retentionDays.Value, isDryRun);
			}

			if (isDryRun)
			{
				_log.InfoFormat("[Dry Run] Data purge preview complete. Total records that would be purged: {0} in {1}", totalResults, watch.Elapsed);
			}
			else
			{
				_log.InfoFormat("Data purge complete. Total records purged: {0} in {1}", totalResults, watch.Elapsed);
			}
		}
	}
}
