/*
 * Splits a predicate expression into tokens for PredicateParser. Names are runs of ASCII letters,
 * digits, '/', '_' and spaces. '&' and ';' both yield AND, '|' yields OR, and each parenthesis has
 * its own token. A token's text is exactly the characters it consumed.
 */
using ElviRa.Parsing;

namespace ElviRa.Web.Predicates 
{
	internal class PredicateLexer : CharScanner
	{
		public PredicateLexer(string ins) : base(ins)
		{
		}

		public override ElviRa.Parsing.Token nextToken() 
		{
			while(true) 
			{
				// Clears the collected text so each token's text starts empty. The loop repeats
				// until a token has been made.
				resetText();

				switch(cached_LA1) 
				{
					case		'A': case 'B': case 'C': case 'D': case 'E': case 'F': case 'G': case 'H': case 'I': case 'J': 
					case	 'K': case 'L': case 'M': case 'N': case 'O': case 'P': case 'Q': case 'R': case 'S': case 'T': 
					case	 'U': case 'V': case 'W': case 'X': case 'Y': case 'Z': case 'a': case 'b': case 'c': case 'd': 
					case	 'e': case 'f': case 'g': case 'h': case 'i': case 'j': case 'k': case 'l': case 'm': case 'n': 
					case	 'o': case 'p': case 'q': case 'r': case 's': case 't': case 'u': case 'v': case 'w': case 'x': 
					case	 'y': case 'z': case '0': case '1': case '2': case '3': case '4': case '5': case '6': case '7': 
					// A space counts as a name character, so spaces around operators stay in the
					// name text: "A & B" yields the names "A " and " B".
					case	 '8': case '9': case '/': case '_': case ' ': {
						mNAME();
						break;
					}
					case	 '&': {
						mEXACT(PredicateParser.AND,'&');
						break;
					}
					case 	 ';': {
						mEXACT(PredicateParser.AND,';');
						break;
					}
					case	'|': {
						mEXACT(PredicateParser.OR,'|');
						break;
					}
					case '(': {
						mEXACT(PredicateParser.LPAREN,'(');
						break;
					}
					case ')': {
						mEXACT(PredicateParser.RPAREN,')');
						break;
					}
					case	'\uffff': {
						returnToken_ = makeToken(PredicateParser.EOF);
						break;
					}
					default: { 
						// Any other character, such as '!' or a tab, throws with the current
						// column.
						throw new NoViableAltForCharException(cached_LA1,Column);
					}
				}
				if(returnToken_ != null)
				{
					return returnToken_;
				}
			}
		}


		/// <summary>
		/// Matches the given characters in order and returns a token whose text is exactly those
		/// characters.
		/// </summary>
		private void mEXACT(int ttype, params char[] chars) 
		{
			int _bpos = text.Length;

			foreach(char c in chars) 
			{
				match(c);
			}

			returnToken_ = makeToken(ttype);
			returnToken_.Text = text.ToString(_bpos,text.Length-_bpos);
		}

		private void mNAME() 
		{
			int _bpos = text.Length;

			int count=0;
			bool matching = true;
			// Consumes characters until one falls outside the name set. That character is left for
			// the next token.
			while(matching) 
			{
				switch(cached_LA1) 
				{
					case		'a': case 'b': case 'c': case 'd': case 'e': case 'f': case 'g': case 'h': case 'i': case 'j': 
					case	 'k': case 'l': case 'm': case 'n': case 'o': case 'p': case 'q': case 'r': case 's': case 't': 
					case	 'u': case 'v': case 'w': case 'x': case 'y': case 'z': {
						matchRange('a','z');
						break;
					}
					case	 'A': case 'B': case 'C': case 'D': case 'E': case 'F': case 'G': case 'H': case 'I': case 'J': 
					case	 'K': case 'L': case 'M': case 'N': case 'O': case 'P': case 'Q': case 'R': case 'S': case 'T': 
					case	 'U': case 'V': case 'W': case 'X': case 'Y': case 'Z': {
						matchRange('A','Z');
						break;
					}
					case	 '0': case '1': case '2': case '3': case '4': case '5': case '6': case '7': case '8': case '9': {
						matchRange('0','9');
						break;
					}
					case	 '_': {
						match('_');
						break;
					}
					case	 '/': {
						match('/');
						break;
					}
					case	 ' ' : {
						match(' ');
						break;
					}
					default: {
						// Fires only when the first character is not a name character. nextToken
						// dispatches here only on a name character, so every name has at least
						// one.
						if(count < 1) {throw new NoViableAltForCharException(cached_LA1, Column);}
						matching = false;
						break;
					}
				}
				count++;
			}
			returnToken_ = makeToken(PredicateParser.NAME);
			returnToken_.Text = text.ToString(_bpos,text.Length-_bpos);
		}
	} // end of internal class PredicateLexer : CharScanner
} // end of namespace ElviRa.Web.Predicates
