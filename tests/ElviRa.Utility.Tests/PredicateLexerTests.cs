/*
 * Runs the predicate lexer, the token buffer and the parser over short predicate strings, checking
 * token types, 1-based columns, tree shape and the exact error messages.
 */
using System;
using System.Collections.Generic;
using ElviRa.Parsing;
using ElviRa.Web.Predicates;
using Xunit;

namespace ElviRa.Utility.Tests {
	public class PredicateLexerTests {
		[Fact]
		public void LexerSplitsPredicateIntoTokens() {
			// A name token (type 4) may hold '/', '_' and a space, so "x 2" lexes as one token.
			var lexer = new PredicateLexer("Scope/Open&(Is_Closed|x 2);y");
			var tokens = new List<string>();
			Token t;
			do {
				t = lexer.nextToken();
				tokens.Add(t.Type + ":" + t.Text + "@" + t.Column);
			} while (t.Type != PredicateParser.EOF);
			// The input is 28 characters long, so EOF (type 1, text "<no text>") sits at column
			// 29, one past the end.
			Assert.Equal(new[] {
				"4:Scope/Open@1", "5:&@11", "7:(@12", "4:Is_Closed@13", "6:|@22", "4:x 2@23", "8:)@26", "5:;@27", "4:y@28", "1:<no text>@29"
			}, tokens);
		}

		[Fact]
		public void TokenBufferLooksAheadPastConsumedTokens() {
			var buffer = new TokenBuffer(new PredicateLexer("A&B|C"));
			Assert.Equal("A", buffer.LT(1).Text);
			buffer.consume();
			// LA and LT count from 1 at the current position. After A is consumed, positions 1 to
			// 3 are "&", "B" and "|".
			Assert.Equal(PredicateParser.OR, buffer.LA(3));
			buffer.consume();
			Assert.Equal("B", buffer.LT(1).Text);
			Assert.Equal("C", buffer.LT(3).Text);
			// After two consumes, the positions are B, |, C and then EOF at 4.
			Assert.Equal(PredicateParser.EOF, buffer.LA(4));
		}

		[Fact]
		public void ParserGroupsOperatorsLeftToRight() {
			// ';' binds loosest and becomes the root, with '&' and D as its children; the
			// parenthesised '|' is the second child of '&'.
			AST root = PredicateParser.ParsePredicate("A&(B|C);D");
			Assert.Equal("A&(B|C);D", root.Match);
			Assert.Equal(";", root.Text);
			AST and = root.FirstChild;
			Assert.Equal("&", and.Text);
			Assert.Equal("D", and.NextSibling.Text);
			Assert.Equal("A", and.FirstChild.Text);
			AST or = and.FirstChild.NextSibling;
			Assert.Equal("|", or.Text);
			Assert.Equal("B,C", or.FirstChild.Text + "," + or.FirstChild.NextSibling.Text);
		}

		[Theory]
		[InlineData("A$B", typeof(NoViableAltForCharException), "Position 2: unexpected char: '$'")]
		[InlineData("A&", typeof(MismatchedTokenException), "Position 3: expecting NAME, found '<no text>'")]
		[InlineData("(A", typeof(MismatchedTokenException), "Position 3: expecting RPAREN, found '<no text>'")]
		[InlineData("A(", typeof(NoViableAltException), "Position 2: unexpected token: [\"(\",<7>,col=2]")]
		public void BadPredicateIsRejected(string predicate, Type exception, string message) {
			// The messages give 1-based positions; for "A&", position 3 is the missing operand
			// after the end.
			var e = Assert.Throws(exception, () => PredicateParser.ParsePredicate(predicate));
			Assert.Equal(message, e.Message);
		}
	}
}
