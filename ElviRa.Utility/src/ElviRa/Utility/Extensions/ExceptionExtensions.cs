/*
 * Reports whether an exception, or any exception reached through its InnerException chain, is a
 * ThreadAbortException.
 */
using System;
using System.Threading;
namespace ElviRa.Utility.Extensions {
	public static class ExceptionExtensions {

		public static bool IsThreadAbortException(this Exception ex) {
			while(ex != null) {
				if(ex is ThreadAbortException) {
					return true;
				}
				ex = ex.InnerException;
			}
			return false;
		}

	}
}
