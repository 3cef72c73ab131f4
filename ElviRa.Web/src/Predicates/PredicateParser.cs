/*
 * Recursive-descent parser that turns a predicate expression into an AST of NAME leaves under AND
 * and OR nodes. Each node's Match keeps the source text it covered. ParsePredicate is the only
 * entry point and runs Expression over the input.
 */
using System.Text;
using ElviRa.Parsing;

namespace ElviRa.Web.Predicates
{
	public class PredicateParser : Parser
	{
		public const int EOF = 1;
		public const int NULL_TREE_LOOKAHEAD = 3;
		public const int NAME = 4;
		public const int AND = 5;
		public const int OR = 6;
		public const int LPAREN = 7;
		public const int RPAREN = 8;

		/// <summary>
		/// Indexed by the token constants above; used when ASTs are printed.
		/// </summary>
		static readonly string[] TokenNames = new string[] {
			"<0>",
			"EOF",
			"<2>",
			"NULL_TREE_LOOKAHEAD",
			"NAME",
			"AND",
			"OR",
			"LPAREN",
			"RPAREN"
		};

		static PredicateParser() {
			AST.setVerboseStringConversion(TokenNames);
		}

		public static AST ParsePredicate(string token) {
			PredicateParser parser = new PredicateParser(token);
			parser.Expression();
			return parser.returnAST;
		}
		
		private PredicateParser(string ins) : base(new PredicateLexer(ins))
		{
			tokenNames = TokenNames;
		}

		private void Name() {
			Token tok = LT(1);
			returnAST = createAST(tok);
			match(NAME);

			// Check follow sets
			switch(LA(1)) {
				case EOF:
				case AND:
				case OR:
				case RPAREN: {
					break;  // ok
				}
				default:
				{
					throw new NoViableAltException(LT(1));
				}
			}
			returnAST.Match = tok.Match;
		}
		
		private void Expression() {
			returnAST = null;
			ASTPair currentAST = new ASTPair();
			StringBuilder sb = new StringBuilder();
			if(LA(1) == LPAREN) {
				Group();
				sb.Append(returnAST.Match);
				addASTChild(currentAST,returnAST);
			}
			else {
				Name();
				sb.Append(returnAST.Match);
				addASTChild(currentAST,returnAST);
			}
			
			// AND and OR are handled alike, in source order, with no precedence. Each operator is
			// made root over the tree built so far.
			while(LA(1) == AND || LA(1) == OR) {
				AST operatorAst = createAST(LT(1));
				makeASTRoot(currentAST,operatorAst);
				sb.Append(LT(1).Match);
				match(LA(1));
				if(LA(1) == LPAREN) {
					Group();
					sb.Append(returnAST.Match);
					addASTChild(currentAST,returnAST);
				}
				else {
					Name();
					sb.Append(returnAST.Match);
					addASTChild(currentAST,returnAST);
				}
				
			}
			AST rootAst = currentAST.root;
			rootAst.Match = sb.ToString();
			returnAST = rootAst;
		}
		
		/// <summary>
		/// Parentheses create no node of their own. The group returns the inner expression's root,
		/// with Match widened to include them, as in "(A|B)".
		/// </summary>
		private void Group() {
			returnAST = null;
			StringBuilder sb = new StringBuilder();
			sb.Append(LT(1).Match);
			match(LPAREN);
			Expression();
			sb.Append(returnAST.Match);
			sb.Append(LT(1).Match);
			match(RPAREN);

			// Check follow sets
			switch(LA(1)) {
				case EOF:
				case AND:
				case OR:
				case RPAREN: {
					break;  // ok
				}
				default:
				{
					throw new NoViableAltException(LT(1));
				}
			}
			returnAST.Match = sb.ToString();
		}
	} // end of public class PredicateParser : Parser
} // end of namespace ElviRa.Web.Predicates
