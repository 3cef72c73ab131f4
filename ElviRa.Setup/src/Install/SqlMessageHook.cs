/*
 * Relays informational messages from a SqlConnection to a progress monitor, one indent level
 * deeper, until it is unhooked or disposed. Other connection objects get no handler and no indent.
 */
using System.Data.SqlClient;
using ElviRa.Setup.Progress;

namespace ElviRa.Setup.Install
{
	public class SqlMessageHook : System.IDisposable
	{
		private readonly ProgressMonitor _monitor;
		private readonly SqlConnection _cn;
		private SqlInfoMessageEventHandler _handler;

		public SqlMessageHook(ProgressMonitor monitor, object cn)
		{
			_monitor = monitor;
			_cn = cn as SqlConnection;
			if (_cn != null)
			{
				_monitor.Indent();
				_cn.InfoMessage += _handler = HandleInfoMessage;
			}
		}
		
		private void HandleInfoMessage(object sender, SqlInfoMessageEventArgs e)
		{
			_monitor.Message(e.Message);
		}

		public void Unhook()
		{
			// The handler check makes Unhook idempotent, so calling Dispose after Unhook never
			// detaches or outdents twice.
			if (_handler != null)
			{
				_cn.InfoMessage -= _handler;
				_handler = null;
				_monitor.Outdent();
			}
		}

		public void Dispose()
		{
			Unhook();
		}
	}
}
