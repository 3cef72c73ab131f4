/*
 * Runs a full datamart load and the bookkeeping around it. BusyCheck and CleanLog use
 * Meta.ETLActivityLog to detect and close out unfinished runs. Populate drops indexes, statistics,
 * foreign keys and views, and loads the table groups from the registry in a fixed order. It then
 * recreates those objects and the functions. PurgeData hands the registry to the purger.
 */
using System;
using log4net;
using log4net.Appender;
using System.Linq;
using ElviRa.Morpheus.Loaders;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus {
	public class Datamart {
		private readonly ITableRegistry _registry;
		private readonly Foreigner _foreigner;
		private readonly ILog _log;
		private readonly Views _views;
		private readonly Statistician _statistician;
		private readonly Functioneer _functioneer;
		private readonly DataPurger _dataPurger;
		private readonly Options _options;

		public Datamart(ITableRegistry registry, Foreigner foreigner, ILog log, Views views,
			Statistician statistician, Functioneer functioneer, DataPurger dataPurger, Options options) {
			_registry = registry;
			_foreigner = foreigner;
			_log = log;
			_views = views;
			_statistician = statistician;
			_functioneer = functioneer;
			_dataPurger = dataPurger;
			_options = options;
		}

		public void BusyCheck() {
			var connection = new DatamartConnection();

			// Counts log rows that have neither Completed nor Status and that started after the
			// latest completed run.
			var incomplete = connection.Table("Meta.ETLActivityLog")
				.Where("Completed is null and Status is null and Started > (select max(Started) from Meta.ETLActivityLog where Completed is not null)").Count();

			if (incomplete > 1) {
				throw new EtlRunningException("The Activity Log contains an incomplete DatamartLoader run for this Datamart");
			}
		}

		public void CleanLog() {
			var connection = new DatamartConnection();

			// Every row still lacking both Completed and Status gets Status "Aborted", which takes
			// it out of BusyCheck's count.
			connection.Table("Meta.ETLActivityLog")
				.Where("Completed is null and Status is null")
				.Update("Status", "Aborted");

			_log.InfoFormat("Marked dirty Activity Log entries as aborted.");
		}

		public void Populate() {
			// Statistics, foreign keys and views are removed before any table is loaded, and they
			// are rebuilt in the reverse order once all loads finish.
			_statistician.DropIndexesAndStats();
			_foreigner.DropForeignKeys();
			_views.DropViews();

			// Groups load in order: config tables, dimensions, bridges, then facts. Calculated
			// measures are updated after the calculated facts and before the remaining
			// non-specification facts.
			UpdateAndLoad(_registry.ConfigTables());
			UpdateAndLoad(_registry.NonSpecificationDimensions());
			UpdateAndLoad(_registry.Dimensions().Cast<TableLoader>());
			UpdateAndLoad(_registry.Bridges().Cast<TableLoader>());
			UpdateAndLoad(_registry.Facts());
			UpdateAndLoad(_registry.CalculatedNonSpecificationFacts());
			UpdateCalculatedMeasures();
			UpdateAndLoad(_registry.NonSpecificationFacts());

			_views.CreateViews();
			_foreigner.CreateForeignKeys();
			_statistician.CreateIndexesAndStats();
			_functioneer.DropFunctions();
			_functioneer.CreateFunctions();
		}

		private void UpdateAndLoad(System.Collections.Generic.IEnumerable<TableLoader> loaders) {
			foreach (var loader in loaders) {
				// The handler is attached before UpdateAndLoad, so progress events from this load
				// are logged.
				loader.OnProgress += PrintProgressReport;
				loader.UpdateAndLoad();
				loader.UpdateStats();
			}
		}

		private void UpdateCalculatedMeasures() {
			// The stopwatch times only the calculated-measure updates, for the closing log line.
			var sw = new System.Diagnostics.Stopwatch();
			sw.Start();
			_log.InfoFormat("Updating Calculated Columns");
			var updateLoaders = _registry.UpdateCalculatedMeasures();
			foreach (var updateLoader in updateLoaders) {
				updateLoader.RunUpdate();
			}
			_log.InfoFormat("Calculated Columns Updated in {0}", sw.Elapsed);
		}

		public void PurgeData() {
			_dataPurger.PurgeOldData(_registry);
		}

		private void PrintProgressReport(ProgressEventArgs args) {
			// The trailing spaces and carriage return let a console appender overwrite the
			// previous progress line instead of adding a new one.
			_log.InfoFormat("{0} {1} records            \r", args.TableName, args.Complete);
		}

		public class EtlRunningException : Exception {
			public EtlRunningException(string s) : base(s) {
			}
		}
	}
}
