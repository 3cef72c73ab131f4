/*
 * Checks how user search text becomes a full-text contains condition, both through the lenient
 * SearchTermRewriter and through FullTextSearch with explicit options.
 */
using System;
using Calrenia;
using Xunit;

namespace ElviRa.Utility.Tests {
	public class SearchTermRewriterTests {
		/// <summary>
		/// In these cases each term is quoted and adjacent terms get AND. "-", "!" and "not"
		/// negate, and negated terms move after the positive ones. "|" and "or" become OR, a
		/// leading "*" moves to the end, and unmatched quotes or parentheses are tolerated.
		/// </summary>
		[Theory]
		[InlineData("apple pie", "\"apple\" AND \"pie\"")]
		[InlineData("  \"apple   pie\" ", "\"apple pie\"")]
		[InlineData("\"apple pi*\" tart", "\"apple pi*\" AND \"tart\"")]
		[InlineData("apple -pie or tart*", "\"apple\" AND NOT \"pie\" OR \"tart*\"")]
		[InlineData("!pie AND apple", "\"apple\" AND NOT \"pie\"")]
		[InlineData("(red | blue) car", "(\"red\" OR \"blue\") AND \"car\"")]
		[InlineData("car not (red or blue)", "\"car\" AND NOT (\"red\" OR \"blue\")")]
		[InlineData("*ple e-mail", "\"ple*\" AND \"e-mail\"")]
		[InlineData("apple near pie", "\"apple\" NEAR \"pie\"")]
		[InlineData("(apple) ~ -pie", "\"apple\" AND NOT \"pie\"")]
		[InlineData("\"unclosed (phrase", "\"unclosed (phrase\"")]
		[InlineData("apple) or (pie", "\"apple\" OR \"pie\"")]
		public void UserInputBecomesContainsCondition(string input, string expected) {
			Assert.Equal(expected, new SearchTermRewriter().Rewrite(input));
		}

		[Theory]
		[InlineData(null)]
		[InlineData("( & | ) ~ #$%")]
		[InlineData("-pie")]
		[InlineData("not pie or !tart")]
		public void NothingSearchableGivesEmptyCondition(string input) {
			// Null input, input of symbols only, and input with only negated terms all give an
			// empty string.
			Assert.Equal("", new SearchTermRewriter().Rewrite(input));
		}

		[Theory]
		[InlineData("(apple or pie")]
		[InlineData("apple) (pie")]
		[InlineData("\"apple pie")]
		[InlineData("apple near (pie or tart)")]
		[InlineData("near apple")]
		public void StrictOptionsRefuseMalformedInput(string input) {
			// ThrowOnAll turns unbalanced parentheses, an unclosed quote, NEAR against a group and
			// a leading NEAR into FormatException.
			Assert.Throws<FormatException>(() => new FullTextSearch(input, FullTextSearchOptions.Default | FullTextSearchOptions.ThrowOnAll));
		}

		[Fact]
		public void StemmingOptionsDecideOnPrefixTerms() {
			// With None, a trailing "*" is dropped from words and phrases, while a leading "*"
			// stays in place.
			Assert.Equal("\"tart\" AND \"*ple\" AND \"apple pie\"",
				new FullTextSearch("tart* *ple \"apple pie*\"", FullTextSearchOptions.None).NormalForm);
		}
	}
}
