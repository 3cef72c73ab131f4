/*
 * Switches the connection to another database for the steps that follow, and switches back
 * afterwards.
 */
using ElviRa.Setup.Progress;

namespace ElviRa.Setup.Install
{
	public class UseDatabase : InstallStep
	{
		private object _cn;
		private string _newdatabase;
		private string _olddatabase;
		public UseDatabase(string database, object cn)
		{
			_cn = cn;
			_newdatabase = database;
		}

		#region InstallStep Members

		/// <summary>
		/// The string returned by Database.UseDatabase is stored in _olddatabase for Commit and
		/// Rollback to return to. A null _newdatabase leaves it null, so those phases do nothing.
		/// </summary>
		public override void Execute(ProgressMonitor monitor)
		{
			monitor.StepForward();
			if (_newdatabase != null)
			{
				monitor.Message("Switch to " + _newdatabase);
				_olddatabase = Utility.Database.UseDatabase(_newdatabase, _cn);
			}
		}

		public override void Commit(ProgressMonitor monitor)
		{
			monitor.StepForward();
			if (_olddatabase != null)
			{
				monitor.Message("Switch to " + _olddatabase);
				// Errors while switching back are ignored.
				try
				{
					Utility.Database.UseDatabase(_olddatabase, _cn);
				}
				catch { }
			}
		}

		public override void Rollback(ProgressMonitor monitor)
		{
			monitor.StepForward();
			if (_olddatabase != null)
			{
				monitor.Message("Switch to " + _olddatabase);
				try
				{
					Utility.Database.UseDatabase(_olddatabase, _cn);
				}
				catch { }
			}
		}
		#endregion

	}
}
