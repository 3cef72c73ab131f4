/*
 * Checks that filter tokens on the Story asset type come back from Query2's Filter2 in a fixed
 * written form, whether parsed from text with FromToken or built in code with AddOperatorTerm and
 * Or.
 */
using ElviRa.Meta;
using Xunit;

namespace ElviRa.Core.Tests {
	public class FilterTokenTests {
		static readonly IMetaModel Meta = MetaModelTests.Load();

		// Filter tokens are scanned by AttributeTokenLexer, parsed by AttributeTokenParser and
		// written back by the filter terms.
		[Theory]
		[InlineData("Name='it''s'", "Name='it''s'")]
		[InlineData("Estimate>='3';+Name", "Estimate>='3'&+Name")]
		[InlineData("Name=$Search", "Name=$Search")]
		[InlineData("(Name='a'|Name='b');-Estimate", "(Name='a'|Name='b')&-Estimate")]
		public void FilterTokenRoundTrips(string token, string written) {
			var query = new Query2(Meta.GetAssetType("Story"));
			query.Filter2.FromToken(token, Meta.GetAssetType("Story"));
			// A ';' between terms is written back as '&', so the second and fourth cases differ
			// from their input only there, while a quote doubled inside a value stays doubled.
			Assert.Equal(written, query.Filter2.Token);
		}

		[Fact]
		public void OrGroupBuiltInCodeIsWrittenInParentheses() {
			var story = Meta.GetAssetType("Story");
			var name = story.GetAttributeDefinition("Name");
			var query = new Query2(story);
			query.Filter2.AddOperatorTerm(OpType.Equal, true, name, "x");
			// As the expected token shows, the terms added to the group from Or() are joined by
			// '|', and the group is joined to the earlier term by '&'.
			var or = query.Filter2.Or();
			or.AddOperatorTerm(OpType.Equal, true, name, "a");
			or.AddOperatorTerm(OpType.Equal, true, name, "b");
			Assert.Equal("Name='x'&(Name='a'|Name='b')", query.Filter2.Token);
		}
	}
}
