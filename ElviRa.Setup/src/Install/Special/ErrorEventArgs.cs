/*
 * Event data for converter errors. The message is formatted once, in the constructor, so ("Row
 * {0}", 5) gives "Row 5".
 */
using System;

namespace ElviRa.Setup.Install.Special
{
	public class ErrorEventArgs : EventArgs
	{
		public ErrorEventArgs(Exception exception, string format, params object[] args)
		{
			Exception = exception;
			Message = String.Format(format, args);
		}

		public string Message { get; set; }
		public Exception Exception { get; set; }
	}
}
