/*
 * Wraps the following steps in one database transaction on _cn.
 */
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install
{
	public class StartTransaction : InstallStep
	{
		protected object _cn;
		private string _database;
		public StartTransaction(string database, object cn)
		{
			_cn = cn;
			_database = database;
		}

		#region InstallStep Members

		/// <summary>
		/// Switches database first, if one was given, so the transaction opens on that database.
		/// The serializable isolation level stays in effect for the connection's session.
		/// </summary>
		public override void Execute(ProgressMonitor monitor)
		{
			monitor.StepForward();
			monitor.Message("Start Database Transaction");
			if (_database != null) Database.UseDatabase(_database, _cn);

			Database.ExecuteSql("SET TRANSACTION ISOLATION LEVEL SERIALIZABLE;BEGIN TRANSACTION", _cn);
		}

		public override void Commit(ProgressMonitor monitor)
		{
			monitor.StepForward();
			monitor.Message("Commit Database Transaction");
			// The @@TRANCOUNT check keeps a transaction already ended by the server from
			// stopping setup.
			Database.ExecuteSql("IF @@TRANCOUNT > 0 COMMIT TRANSACTION", _cn);
		}

		/// <summary>
		/// Rolls back only while a transaction is still open, and any error from doing so is
		/// swallowed.
		/// </summary>
		public override void Rollback(ProgressMonitor monitor)
		{
			monitor.StepBackward();
			monitor.Message("Rollback Database Transaction");
			try
			{
				Database.ExecuteSql("IF @@TRANCOUNT > 0 ROLLBACK TRANSACTION", _cn);
			}
			catch
			{
				//Ignore error
			}
		}
		#endregion

	}
}
