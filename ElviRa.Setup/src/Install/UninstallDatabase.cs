/*
 * Drops a database. If msdb contains a procedure named rds_drop_database, that procedure is
 * called. Otherwise plain DROP DATABASE is run.
 */
using System;
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install
{
	public class UninstallDatabase : UninstallStep
	{
		private readonly InstallStep _drop;
		public UninstallDatabase(string database, object cn)
		{
			// Doubling ']' keeps the name inside its brackets. The statement runs from master,
			// because a connection cannot drop the database it is currently using.
			var quoted = (database ?? string.Empty).Replace("]", "]]");
			var sql = $"IF EXISTS(SELECT * FROM msdb.sys.objects WHERE name = N'rds_drop_database' AND type IN (N'P',N'PC')) " +
				$"BEGIN EXECUTE msdb.dbo.rds_drop_database [{quoted}] END " +
				$"ELSE BEGIN DROP DATABASE [{quoted}] END";
			_drop = new InstallSql(sql, cn, "master");
		}

		public override void Execute(ProgressMonitor monitor)
		{
			_drop.Execute(monitor);
		}
	}
}
