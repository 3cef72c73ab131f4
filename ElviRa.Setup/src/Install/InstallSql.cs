/*
 * Runs up to three SQL scripts on one connection, one for each install phase: _sql in Execute,
 * _commit in Commit and _rollback in Rollback. Each phase moves progress first, even when its
 * script is null and nothing runs. A script that does run opens a monitor section named after its
 * first line, switches to _database if that is non-null, and passes _parameters along with
 * monitor.Message to Database.ExecuteSql, so output from the statement reaches the progress log.
 */
using System;
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install
{
	public class InstallSql : InstallStep
	{
		protected readonly string _sql;
		private readonly string _commit;
		private readonly string _rollback;
		private readonly object[] _parameters;
		private readonly object _cn;
		private readonly string _database;

		/// <summary>
		/// The shorter constructors pass null for the scripts and parameters they leave out. With
		/// only sql given, Commit and Rollback move progress but run nothing.
		/// </summary>
		public InstallSql(string sql, object cn, string database) : this(sql, null, null, null, cn, database) { }
		public InstallSql(string sql, string rollback, object cn, string database) : this(sql, null, rollback, null, cn, database) { }
		public InstallSql(string sql, string commit, string rollback, object[] parameters, object cn, string database)
		{
			_sql = sql;
			_commit = commit;
			_rollback = rollback;
			_parameters = parameters;
			_cn = cn;
			_database = database;
		}

		#region InstallStep Members

		protected string FirstLineOf(string sql)
		{
			if (sql == null)
			{
				return string.Empty;
			}
			var i = sql.IndexOfAny(new char[] { '\n', '\r' });
			if (i < 0)
			{
				return sql;
			}
			return sql.Substring(0, i);
		}

		public override void Execute(ProgressMonitor monitor)
		{
			monitor.StepForward();
			RunSql(_sql, monitor);
		}

		public override void Commit(ProgressMonitor monitor)
		{
			monitor.StepForward();
			RunSql(_commit, monitor);
		}

		public override void Rollback(ProgressMonitor monitor)
		{
			monitor.StepBackward();
			RunSql(_rollback, monitor);
		}

		/// <summary>
		/// A null script returns before the section opens and before any database switch, so that
		/// phase does nothing on the connection.
		/// </summary>
		private void RunSql(string sql, ProgressMonitor monitor)
		{
			if (sql == null)
			{
				return;
			}

			using (monitor.Section(FirstLineOf(sql)))
			{
				if (_database != null)
				{
					Database.UseDatabase(_database, _cn);
				}
				Database.ExecuteSql(sql, _cn, _parameters, monitor.Message);
			}
		}
		#endregion

	}
}
