/*
 * Recursive-descent parser over AttributeTokenLexer tokens that turns attribute paths and query
 * filter strings into ElviRa.Parsing.AST trees. There are three static entry points, and each
 * builds a fresh parser and calls one top rule: attribute for a dotted path, queryfilter for a
 * flat semicolon-separated term list, and queryfilter2 for expressions with AND, OR and
 * parentheses. Rules hand results through the inherited returnAST field; each rule overwrites it,
 * so a caller must read it right after the call and before calling the next rule. Every node's
 * Match is assembled from the Match texts of the tokens it consumed.
 */
using System;
using System.Text;
using ElviRa.Parsing;

namespace ElviRa.Meta.Parse
{
	internal class AttributeTokenParser : ElviRa.Parsing.Parser
	{
		/// <summary>
		/// Token type codes matched against lexer tokens; each value is the index of its name in
		/// tokenNames_.
		/// </summary>
		public const int EOF = 1;
		public const int NULL_TREE_LOOKAHEAD = 3;
		public const int NAME = 4;
		public const int DOT = 5;
		public const int AGG = 6;
		public const int COLON = 7;
		public const int LBRAK = 8;
		public const int SEMI = 9;
		public const int RBRAK = 10;
		public const int EQ = 11;
		public const int NEQ = 12;
		public const int PARM = 13;
		public const int LITSTR = 14;
		public const int COMMA = 15;
		public const int ATTRIBUTETOKEN = 16;
		public const int ASSETTYPE = 17;
		public const int ATTRIBUTE = 18;
		public const int SEGMENT = 19;
		public const int CAST = 20;
		public const int FILTER = 21;
		public const int NAMECH = 22;
		public const int POUND = 23;
		public const int NUMBER = 24;
		public const int AND = 25;
		public const int OR = 26;
		public const int LPAREN = 27;
		public const int RPAREN = 28;
		public const int EXISTS = 29;
		public const int NOTEXISTS = 30;
		public const int LESS = 31;
		public const int LEQ = 32;
		public const int GREATER = 33;
		public const int GEQ = 34;
		public const int LIKE = 35;
		/// <summary>
		/// Indexed by token type; entries 0 and 2 are placeholders for codes that have no named
		/// token.
		/// </summary>
		private static readonly string[] tokenNames_ = new string[] 
		{
			"<0>", 
			"EOF", 
			"<2>", 
			"NULL_TREE_LOOKAHEAD", 
			"NAME", 
			"DOT", 
			"AGG", 
			"COLON", 
			"LBRAK", 
			"SEMI", 
			"RBRAK", 
			"EQ", 
			"NEQ", 
			"PARM", 
			"LITSTR", 
			"COMMA", 
			"ATTRIBUTETOKEN", 
			"ASSETTYPE", 
			"ATTRIBUTE", 
			"SEGMENT", 
			"CAST", 
			"FILTER", 
			"NAMECH", 
			"POUND", 
			"NUMBER", 
			"AND", 
			"OR", 
			"LPAREN", 
			"RPAREN", 
			"EXISTS", 
			"NOTEXISTS", 
			"LESS", 
			"LEQ", 
			"GREATER", 
			"GEQ", 
			"LIKE"
		};
		
		/// <summary>
		/// The EOF check is needed because attribute() stops at any token in its follow set: for
		/// tokens A . B ; C it returns after A.B, and without this check the trailing ; C would be
		/// silently ignored.
		/// </summary>
		public static ElviRa.Parsing.AST ParseAttributeName( string attributename )
		{
			AttributeTokenParser parser = new AttributeTokenParser( attributename );
			parser.attribute(  );
			if ( EOF != parser.LA( 1 ) )
			{
				throw new ElviRa.Parsing.NoViableAltException( parser.LT( 1 ) );
			}
			
			return parser.returnAST;
		}
		
		/// <summary>
		/// queryfilter checks for EOF itself; an empty string yields a FILTER node with no children
		/// and an empty Match.
		/// </summary>
		public static ElviRa.Parsing.AST ParseFilter( string filter )
		{
			AttributeTokenParser parser = new AttributeTokenParser( filter );
			parser.queryfilter(  );
			return parser.returnAST;
		}
		
		/// <summary>
		/// Same as ParseFilter, but it accepts AND, OR and parenthesized groups; on empty input the
		/// expression is skipped and Match is empty.
		/// </summary>
		public static ElviRa.Parsing.AST ParseFilter2( string filter )
		{
			AttributeTokenParser parser = new AttributeTokenParser( filter );
			parser.queryfilter2(  );
			return parser.returnAST;
		}
		
		/// <summary>
		/// Runs once per type before first use and registers the token names for verbose AST string
		/// conversion.
		/// </summary>
		static AttributeTokenParser(  )
		{
			ElviRa.Parsing.AST.setVerboseStringConversion( tokenNames_ );
		}
		
		/// <summary>
		/// Private, so parsers exist only inside the static entry points, one per input string, and
		/// never share a token stream.
		/// </summary>
		private AttributeTokenParser( string ins ) : base( new AttributeTokenLexer( ins ) )
		{
			tokenNames = tokenNames_;
		}
		
		/// <summary>
		/// Path grammar: segment { DOT segment } [ DOT AGG ]. A DOT followed by NAME continues the
		/// path; any other DOT must be followed by AGG, which ends it. Segments and the AGG node
		/// become children of a new ATTRIBUTE root. For example, tokens A . B give children SEGMENT
		/// A and SEGMENT B and the Match "A.B".
		/// </summary>
		private void attribute(  )
		{
			returnAST = null;
			ElviRa.Parsing.ASTPair currentAST = new ElviRa.Parsing.ASTPair();
			StringBuilder attributeName = new StringBuilder();
			
			segment(  );
			attributeName.Append( returnAST.Match );
			addASTChild( currentAST, returnAST );
			while ( ( ( LA( 1 ) == DOT ) && ( LA( 2 ) == NAME ) ) )
			{
				attributeName.Append( this.LT(1).Match );
				match( DOT );
				segment(  );
				attributeName.Append( returnAST.Match );
				addASTChild( currentAST, returnAST );
			}
			// Only follow-set tokens may come next: end of input, separators, closing brackets, or
			// comparison and logical operators; anything else is a syntax error.
			switch ( LA(1) )
			{
			case DOT:
				{
					attributeName.Append( this.LT(1).Match );
					match( DOT );
					// The AGG node is created from LT(1) before match consumes that token and
					// checks its type.
					addASTChild( currentAST, Parser.createAST (LT( 1 )) );
					attributeName.Append( this.LT(1).Match );
					match( AGG );
					break;
				}
			case EOF:
			case SEMI:
			case RBRAK:
			case EQ:
			case NEQ:
			case AND:
			case OR:
			case RPAREN:
			case LESS:
			case LEQ:
			case GREATER:
			case GEQ:
			case LIKE:
				{
					break;
				}
			default:
			{
				throw new ElviRa.Parsing.NoViableAltException( LT( 1 ) );
			}
			}
			// Wraps all the children collected so far under one ATTRIBUTE node.
			makeASTRoot (currentAST, Parser.createAST (ATTRIBUTE));
			ElviRa.Parsing.AST attr = currentAST.root;
			attr.Match = attributeName.ToString(  );
			returnAST = attr;
		}
		
		/// <summary>
		/// Segment grammar: NAME [POUND] [cast] [filter]. The NAME token's node is the root and is
		/// retyped SEGMENT at the end; the optional parts become its children in that order, and
		/// Match joins their texts.
		/// </summary>
		private void segment(  )
		{
			returnAST = null;
			ElviRa.Parsing.ASTPair currentAST = new ElviRa.Parsing.ASTPair();
			StringBuilder segmentName = new StringBuilder();
			
			makeASTRoot (currentAST, Parser.createAST (LT(1)));
			segmentName.Append( this.LT(1).Match );
			match( NAME );
			if ( ( LA( 1 ) == POUND ) )
			{
				addASTChild( currentAST, Parser.createAST (LT( 1 )) );
				segmentName.Append( this.LT(1).Match );
				match( POUND );
			}
			// This follow check also admits DOT and LBRAK, because the next path step or a filter
			// may follow the cast.
			switch ( LA(1) )
			{
			case COLON:
				{
					cast(  );
					segmentName.Append( returnAST.Match );
					addASTChild( currentAST, returnAST );
					break;
				}
			case EOF:
			case DOT:
			case LBRAK:
			case SEMI:
			case RBRAK:
			case EQ:
			case NEQ:
			case AND:
			case OR:
			case RPAREN:
			case LESS:
			case LEQ:
			case GREATER:
			case GEQ:
			case LIKE:
				{
					break;
				}
			default:
			{
				throw new ElviRa.Parsing.NoViableAltException( LT( 1 ) );
			}
			}
			// COLON is no longer accepted at this point, so a cast must come before the filter,
			// and only one filter is allowed per segment.
			switch ( LA(1) )
			{
			case LBRAK:
				{
					filter(  );
					segmentName.Append( returnAST.Match );
					addASTChild( currentAST, returnAST );
					break;
				}
			case EOF:
			case DOT:
			case SEMI:
			case RBRAK:
			case EQ:
			case NEQ:
			case AND:
			case OR:
			case RPAREN:
			case LESS:
			case LEQ:
			case GREATER:
			case GEQ:
			case LIKE:
				{
					break;
				}
			default:
			{
				throw new ElviRa.Parsing.NoViableAltException( LT( 1 ) );
			}
			}
			ElviRa.Parsing.AST seg = currentAST.root;
			seg.Type = SEGMENT;
			seg.Match = segmentName.ToString(  );
			returnAST = seg;
		}
		
		/// <summary>
		/// Cast grammar: COLON (NAME | NUMBER). Only the NAME or NUMBER token becomes a node; the
		/// colon appears only in Match.
		/// </summary>
		private void cast(  )
		{
			returnAST = null;
			ElviRa.Parsing.ASTPair currentAST = new ElviRa.Parsing.ASTPair();
			StringBuilder castAmount = new StringBuilder();
			
			castAmount.Append( this.LT(1).Match );
			match( COLON );
			// The node is built before the switch, and the switch then requires that token to be a
			// NAME or a NUMBER.
			addASTChild( currentAST, Parser.createAST (LT( 1 )) );
			castAmount.Append( this.LT(1).Match );
			switch ( LA(1) )
			{
			case NAME:
				{
					match( NAME );
					break;
				}
			case NUMBER:
				{
					match( NUMBER );
					break;
				}
			default:
			{
				throw new ElviRa.Parsing.NoViableAltException( LT( 1 ) );
			}
			}
			ElviRa.Parsing.AST cast = currentAST.root;
			cast.Type = CAST;
			cast.Match = castAmount.ToString(  );
			returnAST = cast;
		}
		
		/// <summary>
		/// Flat list: filterterm { SEMI filterterm }. Each term is a direct child of one FILTER
		/// root, and semicolons appear only in Match. AND, OR and parentheses are not handled here;
		/// such input fails the EOF check or a term's own match.
		/// </summary>
		private void queryfilter(  )
		{
			returnAST = null;
			ElviRa.Parsing.ASTPair currentAST = new ElviRa.Parsing.ASTPair();
			StringBuilder filters = new StringBuilder();
			
			if ( ( LA( 1 ) != EOF ) )
			{
				filterterm(  );
				filters.Append( returnAST.Match );
				addASTChild( currentAST, returnAST );
				while ( ( LA( 1 ) == SEMI ) )
				{
					filters.Append( this.LT(1).Match );
					match( SEMI );
					filterterm(  );
					filters.Append( returnAST.Match );
					addASTChild( currentAST, returnAST );
				}
				if ( EOF != LA( 1 ) )
				{
					throw new ElviRa.Parsing.NoViableAltException( LT( 1 ) );
				}
			}
			makeASTRoot (currentAST, Parser.createAST (FILTER));
			ElviRa.Parsing.AST filter = currentAST.root;
			filter.Match = filters.ToString();
			returnAST = filter;
		}
		
		/// <summary>
		/// Expression form: the whole filterexpression tree becomes the single child of a FILTER
		/// node built with makeASTTree.
		/// </summary>
		private void queryfilter2(  )
		{
			returnAST = null;
			StringBuilder filters = new StringBuilder();
			
			if ( ( LA( 1 ) != EOF ) )
			{
				filterexpression(  );
				filters.Append( returnAST.Match );
				if ( EOF != LA( 1 ) )
				{
					throw new ElviRa.Parsing.NoViableAltException( LT( 1 ) );
				}
			}
			ElviRa.Parsing.AST filter = Parser.makeASTTree( new ElviRa.Parsing.AST[] { Parser.createAST (FILTER), returnAST } );
			filter.Match = filters.ToString();
			returnAST = filter;
		}
		
		/// <summary>
		/// Bracketed filter inside a segment: LBRAK filterexpression RBRAK, wrapped as FILTER over
		/// the expression, with both brackets kept in Match.
		/// </summary>
		private void filter(  )
		{
			returnAST = null;
			StringBuilder filters = new StringBuilder();
			
			filters.Append( this.LT(1).Match );
			match( LBRAK );
			filterexpression(  );
			filters.Append( returnAST.Match );
			filters.Append( this.LT(1).Match );
			match( RBRAK );
			ElviRa.Parsing.AST filter = Parser.makeASTTree( new ElviRa.Parsing.AST[] { Parser.createAST (FILTER), returnAST } );
			filter.Match = filters.ToString();
			returnAST = filter;
		}
		
		/// <summary>
		/// Each operand is a group or a term. Every following AND, OR or SEMI becomes the new root
		/// over everything built so far, and the next operand is added as its child. Operators
		/// therefore chain from the left with no precedence: t1 AND t2 OR t3 gives OR(AND(t1, t2),
		/// t3).
		/// </summary>
		private void filterexpression(  )
		{
			returnAST = null;
			ElviRa.Parsing.ASTPair currentAST = new ElviRa.Parsing.ASTPair();
			StringBuilder filters = new StringBuilder();
			
			if ( ( LA( 1 ) == LPAREN ) )
			{
				filtergroup(  );
				filters.Append( returnAST.Match );
				addASTChild( currentAST, returnAST );
			}
			else
			{
				filterterm(  );
				filters.Append( returnAST.Match );
				addASTChild( currentAST, returnAST );
			}
			
			while ( ( ( LA( 1 ) == AND ) || ( LA( 1 ) == OR ) || ( LA( 1 ) == SEMI ) ) )
			{
				ElviRa.Parsing.AST operatorAST = null;
				operatorAST = Parser.createAST (LT( 1 ));
				// A SEMI becomes AND in the tree, but Match keeps the semicolon's own text.
				if (operatorAST.Type == SEMI)
				{
					operatorAST.Type = AND; 
				}
				Parser.makeASTRoot (currentAST, operatorAST);
				filters.Append( this.LT(1).Match );
				// Consumes whichever of the three operator tokens was just tested.
				match( LA( 1 ) );
				if ( ( LA( 1 ) == LPAREN ) )
				{
					filtergroup(  );
					filters.Append( returnAST.Match );
					addASTChild( currentAST, returnAST );
				}
				else
				{
					filterterm(  );
					filters.Append( returnAST.Match );
					addASTChild( currentAST, returnAST );
				}
				
			}
			ElviRa.Parsing.AST filter = currentAST.root;
			filter.Match = filters.ToString();
			returnAST = filter;
		}
		
		/// <summary>
		/// Parenthesized expression. No group node is made: the inner expression's tree is returned
		/// with its Match widened to include the parentheses, so grouping only changes how the tree
		/// nests.
		/// </summary>
		private void filtergroup(  )
		{
			returnAST = null;
			
			StringBuilder filters = new StringBuilder();
			
			filters.Append( this.LT(1).Match );
			match( LPAREN );
			filterexpression(  );
			filters.Append( returnAST.Match );
			filters.Append( this.LT(1).Match );
			match( RPAREN );
			// The group must be followed by a separator, an operator, a closing bracket or
			// parenthesis, or the end of input.
			switch ( LA(1) )
			{
			case SEMI:
			case RBRAK:
				{
					break;
				}
			case EOF:
				{
					break;
				}
			case AND:
			case OR:
				{
					break;
				}
			case RPAREN:
				{
					break;
				}
			default:
			{
				throw new ElviRa.Parsing.NoViableAltException( LT( 1 ) );
			}
			}
			returnAST.Match = filters.ToString();
		}
		
		/// <summary>
		/// EXISTS or NOTEXISTS starts an existence test; any other token is tried as the start of a
		/// comparison.
		/// </summary>
		private void filterterm(  )
		{
			returnAST = null;
			switch ( LA(1) )
			{
			case EXISTS:
			case NOTEXISTS:
				{
					existancefilterterm(  );
					break;
				}
			default:
				{
					comparisonfilterterm(  );
					break;
				}
			}
		}
		
		/// <summary>
		/// The operator token becomes the root and the attribute its only child; for example,
		/// NOTEXISTS A gives NOTEXISTS(ATTRIBUTE A).
		/// </summary>
		private void existancefilterterm(  )
		{
			returnAST = null;
			ElviRa.Parsing.ASTPair currentAST = new ElviRa.Parsing.ASTPair();
			StringBuilder filterterm = new StringBuilder();
			
			makeASTRoot (currentAST, Parser.createAST (LT(1)));
			filterterm.Append( this.LT(1).Match );
			match( LA( 1 ) );
			attribute(  );
			filterterm.Append( returnAST.Match );
			addASTChild( currentAST, returnAST );
			switch ( LA(1) )
			{
			case SEMI:
			case RBRAK:
				{
					break;
				}
			case EOF:
				{
					break;
				}
			case AND:
			case OR:
				{
					break;
				}
			case RPAREN:
				{
					break;
				}
			default:
			{
				throw new ElviRa.Parsing.NoViableAltException( LT( 1 ) );
			}
			}
			ElviRa.Parsing.AST term = currentAST.root;
			term.Match = filterterm.ToString();
			returnAST = term;
		}
		
		/// <summary>
		/// Grammar: attribute [operator filtervalue]. With an operator, the operator node becomes
		/// the root over the attribute and the value. Without one, an EXISTS node is made the root,
		/// so a bare attribute is an existence test whose Match holds only the attribute text.
		/// </summary>
		private void comparisonfilterterm(  )
		{
			returnAST = null;
			ElviRa.Parsing.ASTPair currentAST = new ElviRa.Parsing.ASTPair();
			StringBuilder filterterm = new StringBuilder();
			
			attribute(  );
			filterterm.Append( returnAST.Match );
			addASTChild( currentAST, returnAST );
			switch ( LA(1) )
			{
			case EQ:
			case NEQ:
			case LESS:
			case LEQ:
			case GREATER:
			case GEQ:
			case LIKE:
				{
					makeASTRoot (currentAST, Parser.createAST (LT(1)));
					filterterm.Append( this.LT(1).Match );
					match( LA( 1 ) );
					filtervalue(  );
					filterterm.Append( returnAST.Match );
					addASTChild( currentAST, returnAST );
					break;
				}
			case EOF:
			case SEMI:
			case RBRAK:
			case AND:
			case OR:
			case RPAREN:
				{
					makeASTRoot (currentAST, Parser.createAST (EXISTS));
					break;
				}
			default:
			{
				throw new ElviRa.Parsing.NoViableAltException( LT( 1 ) );
			}
			}
			ElviRa.Parsing.AST term = currentAST.root;
			term.Match = filterterm.ToString();
			returnAST = term;
		}
		
		/// <summary>
		/// A value is either one PARM or a comma-separated list of LITSTR tokens. Each value token
		/// becomes a node, and commas appear only in Match; a PARM never starts a comma list.
		/// </summary>
		private void filtervalue(  )
		{
			returnAST = null;
			ElviRa.Parsing.ASTPair currentAST = new ElviRa.Parsing.ASTPair();
			StringBuilder value = new StringBuilder();
			
			switch ( LA(1) )
			{
			case PARM:
				{
					addASTChild( currentAST, Parser.createAST (LT( 1 )) );
					value.Append( this.LT(1).Match );
					match( PARM );
					break;
				}
			case LITSTR:
				{
					addASTChild( currentAST, Parser.createAST (LT( 1 )) );
					value.Append( this.LT(1).Match );
					match( LITSTR );
					// Each comma must be followed by another LITSTR, whose node is created before
					// match checks the token type.
					while ( ( LA( 1 ) == COMMA ) )
					{
						value.Append( this.LT(1).Match );
						match( COMMA );
						addASTChild( currentAST, Parser.createAST (LT( 1 )) );
						value.Append( this.LT(1).Match );
						match( LITSTR );
					}
					break;
				}
			default:
			{
				throw new ElviRa.Parsing.NoViableAltException( LT( 1 ) );
			}
			}
			ElviRa.Parsing.AST valueList = currentAST.root;
			valueList.Match = value.ToString();
			returnAST = valueList;
		}
	}
}
