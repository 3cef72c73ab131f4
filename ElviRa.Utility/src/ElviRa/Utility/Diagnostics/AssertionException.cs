/*
 * Exception carrying only a message, which ThrowingFailureTraceListener throws for failed
 * assertions.
 */
using System;

namespace ElviRa.Utility.Diagnostics {
    public class AssertionException : Exception {
        public AssertionException(string message) : base(message) {
            
        }
    }
}
