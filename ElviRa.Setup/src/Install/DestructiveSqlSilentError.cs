/*
 * Wraps DestructiveSql's commit so that any exception is reported to the monitor at Info severity,
 * with the exception attached, and then swallowed rather than rethrown.
 */
using System;
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install
{
	public class DestructiveSqlSilentError : DestructiveSql
	{
		public DestructiveSqlSilentError(string sql, object cn, string database)
			: base(sql, cn, database)
		{
		}

		public override void Commit(ProgressMonitor monitor)
		{
			try
			{
				base.Commit(monitor);
			}
			catch (Exception e)
			{
				monitor.Message("An error occurred during the commit phase; setup will continue. " + e.Message,
				                ProgressMonitor.Severity.Info, e);
			}
		}

	}
}
