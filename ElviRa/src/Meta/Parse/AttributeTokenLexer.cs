using ElviRa.Parsing;

namespace ElviRa.Meta.Parse
{
	/// <summary>
	/// Scanner for attribute tokens and filter tokens, e.g. "Workitems:Story[AssetState!='Closed'].Estimate.@Sum"
	/// or "ID=$TargetAssets;IsReadOnly='False'". Token codes are AttributeTokenParser's. Spaces
	/// between tokens are skipped. A quoted string ('…' or "…", the quote doubled inside) gives a
	/// LITSTR whose Text is the still-encoded content and whose Match is the source with quotes.
	/// </summary>
	internal class AttributeTokenLexer : CharScanner
	{
		public AttributeTokenLexer(string ins) : base(ins)
		{
		}

		public override Token nextToken()
		{
			while (true)
			{
				resetText();
				char c = cached_LA1;
				switch (c)
				{
					case ' ':
					case '\t':
						match(c);
						continue;
					case '.': mEXACT(AttributeTokenParser.DOT, '.'); break;
					case ':': mEXACT(AttributeTokenParser.COLON, ':'); break;
					case '[': mEXACT(AttributeTokenParser.LBRAK, '['); break;
					case ']': mEXACT(AttributeTokenParser.RBRAK, ']'); break;
					case ';': mEXACT(AttributeTokenParser.SEMI, ';'); break;
					case ',': mEXACT(AttributeTokenParser.COMMA, ','); break;
					case '#': mEXACT(AttributeTokenParser.POUND, '#'); break;
					case '&': mEXACT(AttributeTokenParser.AND, '&'); break;
					case '|': mEXACT(AttributeTokenParser.OR, '|'); break;
					case '(': mEXACT(AttributeTokenParser.LPAREN, '('); break;
					case ')': mEXACT(AttributeTokenParser.RPAREN, ')'); break;
					case '+': mEXACT(AttributeTokenParser.EXISTS, '+'); break;
					case '-': mEXACT(AttributeTokenParser.NOTEXISTS, '-'); break;
					case '=': mEXACT(AttributeTokenParser.EQ, '='); break;
					case '!': mEXACT(AttributeTokenParser.NEQ, '!', '='); break;
					case '~': mEXACT(AttributeTokenParser.LIKE, '~', '='); break;
					case '<': mCOMPARE(AttributeTokenParser.LESS, AttributeTokenParser.LEQ, '<'); break;
					case '>': mCOMPARE(AttributeTokenParser.GREATER, AttributeTokenParser.GEQ, '>'); break;
					case '\'':
					case '"':
						mLITSTR(c);
						break;
					case '$': mPREFIXED(AttributeTokenParser.PARM, '$', true); break;
					case '@': mPREFIXED(AttributeTokenParser.AGG, '@', false); break;
					case '\uffff':
						returnToken_ = makeToken(AttributeTokenParser.EOF);
						break;
					default:
						if (IsDigit(c))
						{
							mRUN(AttributeTokenParser.NUMBER);
						}
						else if (IsNameChar(c))
						{
							mRUN(AttributeTokenParser.NAME);
						}
						else
						{
							throw new NoViableAltForCharException(c, Column);
						}
						break;
				}
				return returnToken_;
			}
		}

		private static bool IsDigit(char c)
		{
			return c >= '0' && c <= '9';
		}

		private static bool IsNameChar(char c)
		{
			return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || IsDigit(c) || c == '_';
		}

		private void mEXACT(int ttype, params char[] chars)
		{
			foreach (char c in chars)
			{
				match(c);
			}
			returnToken_ = makeToken(ttype);
			returnToken_.Text = text.ToString();
		}

		/// <summary>
		/// "&lt;" or "&lt;=", "&gt;" or "&gt;=".
		/// </summary>
		private void mCOMPARE(int ttype, int orEqualType, char c)
		{
			match(c);
			if (cached_LA1 == '=')
			{
				match('=');
				ttype = orEqualType;
			}
			returnToken_ = makeToken(ttype);
			returnToken_.Text = text.ToString();
		}

		/// <summary>
		/// A NAME (letters, digits, '_') or a NUMBER (digits only).
		/// </summary>
		private void mRUN(int ttype)
		{
			int start = text.Length;
			bool digitsOnly = true;
			while (IsNameChar(cached_LA1))
			{
				digitsOnly &= IsDigit(cached_LA1);
				match(cached_LA1);
			}
			if (ttype == AttributeTokenParser.NUMBER && !digitsOnly)
			{
				ttype = AttributeTokenParser.NAME;
			}
			returnToken_ = makeToken(ttype);
			returnToken_.Text = text.ToString(start, text.Length - start);
		}

		/// <summary>
		/// "$Name" (a parameter; "$" alone names the asset itself, and a dotted path is allowed) or
		/// "@Name" (an aggregate). The text keeps the prefix.
		/// </summary>
		private void mPREFIXED(int ttype, char prefix, bool dotted)
		{
			match(prefix);
			while (IsNameChar(cached_LA1) || (dotted && cached_LA1 == '.'))
			{
				match(cached_LA1);
			}
			returnToken_ = makeToken(ttype);
			returnToken_.Text = text.ToString();
		}

		private void mLITSTR(char quote)
		{
			match(quote);
			int start = text.Length;
			while (true)
			{
				char c = cached_LA1;
				if (c == '\uffff')
				{
					throw new NoViableAltForCharException(c, Column);
				}
				match(c);
				if (c == quote)
				{
					if (cached_LA1 != quote)
					{
						break;
					}
					match(quote);
				}
			}
			returnToken_ = makeToken(AttributeTokenParser.LITSTR);
			returnToken_.Text = text.ToString(start, text.Length - start - 1);
			returnToken_.Match = text.ToString();
		}
	}
}
