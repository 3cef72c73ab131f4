/*
 * Drops or creates the datamart's database functions by running the statement lists in Commands
 * one at a time against the datamart connection, logging each statement at debug level first.
 */
using System.Collections.Generic;
using log4net;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus
{
	public class Functioneer
	{
		private readonly DatamartConnection _datamartConnection;
		private readonly ILog _log;
		private readonly Options _options;


		public Functioneer(DatamartConnection datamartConnection, ILog log, Options options)
		{
			_datamartConnection = datamartConnection;
			_log = log;
			_options = options;
		}


		public void DropFunctions()
		{
			_log.InfoFormat("Dropping Functions");
			Execute(Commands.DropFunctions);
		}

		public void CreateFunctions()
		{
			_log.Info("Creating Functions");
			Execute(Commands.CreateFunctions);
		}

		private void Execute(IEnumerable<ParameterizedSql> sqls)
		{
			foreach (var sql in sqls)
				Execute(sql);
		}
		/// <summary>
		/// Each statement is logged before it runs, so a failing statement is the last one in the
		/// debug log.
		/// </summary>
		private void Execute(ParameterizedSql sql)
		{
			_log.Debug(sql);
			_datamartConnection.Execute(sql);
		}
	}
}
