/*
 * Writes the same text as JsonWriter, except that property names which are plain identifiers are
 * left unquoted, which gives JavaScript object-literal syntax.
 */
using System.IO;
using System.Text.RegularExpressions;

namespace ElviRa.Utility {
    public class JavascriptExpressionWriter : JsonWriter {
        public JavascriptExpressionWriter(TextWriter output) : base(output) {}

        private static readonly Regex _identifierPattern = new Regex("^[_$A-Za-z][_$A-Za-z0-9]*$", RegexOptions.Compiled);

        /// <summary>
        /// For example, user_id is written bare, while first-name or 1st keep the quoted, escaped
        /// JsonWriter form.
        /// </summary>
        protected override void WritePropertyName(string name) {
            if (IsValidIdentifier(name))
            {
                _output.Write(name);
            }
            else
            {
                base.WritePropertyName(name);
            }
        }

        private static bool IsValidIdentifier(string name)
        {
            return _identifierPattern.IsMatch(name);
        }
    }
}
