/*
 * Reports an unexpected token; its message is the column prefix followed by the token's own string
 * form.
 */
namespace ElviRa.Parsing {
    public class NoViableAltException : ParseException {
        internal Token token;

        public NoViableAltException(Token t)
            : base("NoViableAlt", t.Column) {
            token = t;
        }

        public override string Message {
            get {
                return Position + "unexpected token: " + token.ToString();
            }
        }
    }
}
