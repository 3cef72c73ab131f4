/*
 * Reports a character that no alternative accepted, taking the column from a scanner or directly,
 * and shows the character readably in the message.
 */
using System.Text;

namespace ElviRa.Parsing {
    /// <summary> Character was unrecognized by the current alts
    /// 
    /// </summary>
    public class NoViableAltForCharException : ParseException {
        public char foundChar;

        public NoViableAltForCharException(char c, CharScanner scanner)
            : base("NoViableAlt", scanner.Column) {
            foundChar = c;
        }

        public NoViableAltForCharException(char c, int column)
            : base("NoViableAlt", column) {
            foundChar = c;
        }

        public override string Message {
            get {
                StringBuilder sb = new StringBuilder(Position + "unexpected char: ");
                // Printable ASCII from space to '~' is shown in quotes; anything else is shown as
                // uppercase hex without padding, so a tab becomes 0x9.
                if(foundChar >= ' ' && foundChar <= '~') {
                    sb.Append('\'');
                    sb.Append(foundChar);
                    sb.Append('\'');
                }
                else {
                    sb.Append("0x");
                    sb.Append(((int)foundChar).ToString("X"));
                }
                return sb.ToString();
            }
        }
    }
}
