using System.Text;

namespace ElviRa.Parsing {
    /// <summary>
    /// Base of the hand-written lexers: walks a string one character at a time, keeps the current
    /// character in cached_LA1 ('\uffff' past the end) and collects matched text for makeToken.
    /// </summary>
    public abstract class CharScanner {
        protected char cached_LA1;
        protected StringBuilder text = new StringBuilder();
        protected Token returnToken_;

        string input;
        int pos;        // index of cached_LA1 in input
        int tokenStart; // column where the current token began

        protected CharScanner(string ins) {
            resetState(ins);
        }

        public abstract Token nextToken();

        /// <summary>
        /// Starts over on new input; a null string reads as empty.
        /// </summary>
        public void resetState(string ins) {
            input = ins ?? string.Empty;
            pos = 0;
            cached_LA1 = LA1();
            text.Length = 0;
            returnToken_ = null;
            tokenStart = Column;
        }

        /// <summary>1-based column of the current character.</summary>
        public int Column {
            get { return pos + 1; }
        }

        protected void resetText() {
            text.Length = 0;
            tokenStart = Column;
        }

        protected Token makeToken(int t) {
            Token tok = new Token(t);
            tok.Column = tokenStart;
            return tok;
        }

        protected void match(char c) {
            if (cached_LA1 != c)
                throw new NoViableAltForCharException(cached_LA1, this);
            consume();
        }

        protected void matchRange(char c1, char c2) {
            if (cached_LA1 < c1 || cached_LA1 > c2)
                throw new NoViableAltForCharException(cached_LA1, this);
            consume();
        }

        void consume() {
            text.Append(cached_LA1);
            pos++;
            cached_LA1 = LA1();
        }

        char LA1() {
            return pos < input.Length ? input[pos] : '\uffff';
        }
    }
}
