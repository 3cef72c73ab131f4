using System;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// A space could not be written out, such as for a value with no text form.
	/// </summary>
	public class SerializationFailureException : Exception {
		public SerializationFailureException(string message, Exception inner) : base(message, inner) {}
	}
}
