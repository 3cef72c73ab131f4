namespace System {
    /// <summary>
    /// An argument is of a type the method cannot handle; the message names the type it had.
    /// </summary>
    public class ArgumentTypeException : ArgumentException {
        public ArgumentTypeException(object value)
            : this("Unexpected argument type", value) {
        }

        public ArgumentTypeException(string message, object value)
            : base(Describe(message, value)) {
        }

        public ArgumentTypeException(string message, object value, string paramName)
            : base(Describe(message, value), paramName) {
        }

        static string Describe(string message, object value) {
            // A Type argument is named itself; e.g. an int value gives "... (System.Int32)".
            Type type = value as Type ?? value?.GetType();
            return message + " (" + (type == null ? "null" : type.FullName) + ")";
        }
    }
}
