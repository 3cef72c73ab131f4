/*
 * Base class for steps that rewrite existing data through a SqlConnection. Execute opens a monitor
 * section named after the runtime class, routes the OnProgress and OnError events to the monitor,
 * and then calls the subclass's Convert. Commit and Rollback only report and move progress, so the
 * converted data itself is not undone here.
 */
using System;
using System.Data.SqlClient;
using ElviRa.Setup.Progress;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Install.Special
{
	public abstract class DataConverterBase : InstallStep
	{
		public event EventHandler<ProgressEventArgs> OnProgress;
		public event EventHandler<ErrorEventArgs> OnError;
		
		private readonly SqlConnection _connection;
		
		protected SqlConnection Connection
		{
			get { return _connection; }
		}

		private string ConverterName
		{
			get
			{
				return this.GetType().Name;
			}
		}

		protected DataConverterBase(object connection)
		{
			// The cast throws InvalidCastException unless the object passed in is a SqlConnection.
			_connection = (SqlConnection)connection;
		}
		
		protected SqlCommand CreateSqlCommand(string sql)
		{
			// A CommandTimeout of 0 means the command never times out, which lets conversions over
			// large tables run to completion.
			return new SqlCommand(sql, Connection) { CommandTimeout = 0 };
		}

		protected abstract void Convert();

		protected void RaiseProgress(string format, params object[] args)
		{
			// With no subscribers, the message is dropped without being formatted.
			if (OnProgress != null)
			{
				OnProgress(this, new ProgressEventArgs(format, args));
			}
		}

		protected void RaiseError(Exception e, string format, params object[] args)
		{
			if (OnError != null)
			{
				OnError(this, new ErrorEventArgs(e, format, args));
			}
		}

		private void LogProgress(ProgressEventArgs args, ProgressMonitor monitor)
		{
			monitor.Message(args.Message);
		}

		private void LogError(ErrorEventArgs args, ProgressMonitor monitor)
		{
			monitor.Message(args.Message, ProgressMonitor.Severity.Error, args.Exception);
		}

		#region InstallStep Members

		public override void Execute(ProgressMonitor monitor)
		{
			using (monitor.Section("Execute " + ConverterName + " Conversion"))
			{
				// The handlers are attached before Convert runs, so events raised during the
				// conversion reach this monitor. Progress moves forward only after Convert returns
				// without an exception.
				OnError += (sender, args) => LogError(args, monitor);
				OnProgress += (sender, args) => LogProgress(args, monitor);
				Convert();
			}
			monitor.StepForward();
		}

		public override void Commit(ProgressMonitor monitor)
		{
			monitor.Message("Commit " + ConverterName + " Creation");
			monitor.StepForward();
		}

		public override void Rollback(ProgressMonitor monitor)
		{
			monitor.Message("Roll back " + ConverterName + " Creation");
			monitor.StepBackward();
		}
		#endregion

	}
}
