/*
 * Base parse error that carries an optional column, with -1 meaning none, and prefixes every
 * message with that position.
 */
using System;

namespace ElviRa.Parsing {
    /// <summary>Lexical/syntactic/semantic exception </summary>
    public class ParseException : Exception {
        public int column;

        internal ParseException()
            : base("parsing error") {
            column = -1;
        }

        internal ParseException(string s)
            : base(s) {
            column = -1;
        }

        internal ParseException(string s, int column_)
            : base(s) {
            column = column_;
        }

        /// <summary>
        /// Gives an empty prefix for -1; column 5 with the default text yields "Position 5: parsing
        /// error".
        /// </summary>
        protected string Position {
            get {
                if(column != -1)
                    return "Position " + column + ": ";
                else
                    return String.Empty;
            }
        }
        public override string Message {
            get {
                return Position + base.Message;
            }
        }
    }
}
