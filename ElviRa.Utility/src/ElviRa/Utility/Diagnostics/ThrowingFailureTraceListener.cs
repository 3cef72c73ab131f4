/*
 * Turns trace assertion failures into a thrown AssertionException and drops all other trace
 * output.
 */
using System.Diagnostics;

namespace ElviRa.Utility.Diagnostics {
    class ThrowingFailureTraceListener : TraceListener {
        public override void Write(string message) {
        }

        public override void WriteLine(string message) {
        }

        /// <summary>
        /// For example, message "x" and detail "y" give "Assertion Failed: x y".
        /// </summary>
        public override void Fail(string message, string detailMessage) {
            throw new AssertionException("Assertion Failed: " + message + " " + detailMessage);
        }
    }
}
