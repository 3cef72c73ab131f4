namespace ElviRa.Parsing {
    /// <summary>
    /// The lookahead token is not the one the grammar expects.
    /// </summary>
    public class MismatchedTokenException : ParseException {
        internal Token token;
        internal int expecting;
        internal bool matchNot;
        string[] tokenNames;

        public MismatchedTokenException(string[] tokenNames_, Token token_, int expecting_, bool matchNot_)
            : base("Mismatched Token", token_.Column) {
            tokenNames = tokenNames_;
            token = token_;
            expecting = expecting_;
            matchNot = matchNot_;
        }

        public override string Message {
            get {
                // With token names, type 8 reads e.g. "expecting RPAREN"; without, "expecting <8>".
                string name = tokenNames != null && expecting >= 0 && expecting < tokenNames.Length
                    ? tokenNames[expecting] : "<" + expecting + ">";
                return Position + "expecting " + (matchNot ? "anything but " : "") + name
                    + ", found '" + token.Text + "'";
            }
        }
    }
}
