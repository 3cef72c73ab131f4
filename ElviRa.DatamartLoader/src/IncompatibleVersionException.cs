/*
 * Thrown by the compatibility check when the source database's edition or version does not fit
 * this loader.
 */
using System;

namespace ElviRa.Morpheus {
	public class IncompatibleVersionException : Exception {
		public IncompatibleVersionException(string s) : base(s) {}
	}
}
