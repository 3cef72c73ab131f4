using System;
using System.Diagnostics;
using System.IO;
using System.Web;
using ElviRa.Utility;

namespace ElviRa.Web.Util {
	/// <summary>
	/// A mechanism for writing error messages to a HTTP response only if in Debug mode. If not in Debug mode nothing is
	/// written to the resulting response object and the call is removed by the compiler.
	/// </summary>
	internal static class DebugMode {
		/// <summary>
		/// Calls to this method are dropped when the caller is compiled without DEBUG, and so is
		/// the evaluation of their arguments.
		/// </summary>
		[Conditional("DEBUG")]
		public static void WriteStack(this JsonWriter writer, Exception ex) {
			writer.Write("stack", ex.StackTrace);
		}

		[Conditional("DEBUG")]
		public static void WriteExceptionDetails(this TextWriter writer, Exception ex) {
			// Walks the whole InnerException chain, outermost first. A null exception writes
			// nothing.
			while(ex != null) {
				writer.WriteLine("Type: " + ex.GetType().Name);
				writer.WriteLine("Message: " + ex.Message);
				writer.WriteLine(ex.StackTrace);
				ex = ex.InnerException;
			}
		}
	}
}
