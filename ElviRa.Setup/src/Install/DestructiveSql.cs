/*
 * Runs one SQL statement on a connection, but only at commit: Execute and Rollback do nothing.
 * Commit advances progress by the single step StepCount reports, shows the script's first line as
 * the message, switches to _database when one was given, then executes the whole script on _cn.
 */
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install
{
	public class DestructiveSql : InstallStep
	{
		private string _sql;
		private object _cn;
		private string _database;
		public DestructiveSql(string sql, object cn, string database)
		{
			_sql = sql;
			_cn = cn;
			_database = database;
		}

		#region InstallStep Members
		public override int StepCount
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Gives the text before the first '\n' or '\r' as a short progress label. For example,
		/// "DROP TABLE t\r\nGO" gives "DROP TABLE t", text with no line break comes back whole, and
		/// null gives an empty string.
		/// </summary>
		private string FirstLineOf(string sql)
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
		}

		public override void Commit(ProgressMonitor monitor)
		{
			monitor.StepForward();
			monitor.Message(FirstLineOf(_sql));
			if (_database != null) Database.UseDatabase(_database, _cn);
			Database.ExecuteSql(_sql, _cn);
		}

		public override void Rollback(ProgressMonitor monitor)
		{
		}
		#endregion

	}
}
