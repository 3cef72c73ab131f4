/*
 * Manages datamart indexes and statistics around a load. DropIndexesAndStats removes both only for
 * a full load, and CreateIndexesAndStats rebuilds them afterwards unless NoIndexes is set. Each
 * statement list comes from Commands and runs in order on the datamart connection.
 */
using System.Collections.Generic;
using log4net;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus
{
	public class Statistician
	{
		private readonly DatamartConnection _datamartConnection;
		private readonly ILog _log;
		private readonly Options _options;


		public Statistician(DatamartConnection datamartConnection, ILog log, Options options)
		{
			_datamartConnection = datamartConnection;
			_log = log;
			_options = options;
		}


		public void DropIndexesAndStats()
		{
			_log.InfoFormat("Performing {0} Load", _options.Mode == Options.Modes.Full ? "a Full" : "an Incremental");
			if (_options.Mode == Options.Modes.Full)
			{
				Execute(Commands.DropIndexes);
				Execute(Commands.DropStatistics);
			}
		}

		public void CreateIndexesAndStats()
		{
			// This check ignores Mode, so an incremental load also recreates indexes and
			// statistics.
			if (_options.NoIndexes)
				return;

			_log.Info("Creating Indexes");
			Execute(Commands.CreateIndexes);
			_log.Info("Creating Statistics");
			Execute(Commands.CreateStatistics);
		}

		private void Execute(IEnumerable<ParameterizedSql> sqls)
		{
			foreach (ParameterizedSql sql in sqls)
				Execute(sql);
		}

		private void Execute(ParameterizedSql sql)
		{
			_log.Debug(sql);
			_datamartConnection.Execute(sql);
		}
	}
}
