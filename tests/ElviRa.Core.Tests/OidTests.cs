using ElviRa.Meta;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElviRa.Core.Tests {
	public class OidTests {
		// The loaded meta model resolves the asset type names of the tokens.
		static readonly IMetaModel Meta = MetaModelTests.Load();

		[Theory]
		[InlineData("Story:1005")]
		[InlineData("Story:1005:2231")]
		[InlineData("NULL")]
		public void TokenRoundTrips(string token) {
			Oid oid = Oid.FromToken(token, Meta);
			Assert.Equal(token, oid.Token);
			Assert.Equal(oid, Oid.FromToken(oid.Token, Meta));
		}

		[Fact]
		public void MomentIsPartOfIdentity() {
			Oid withMoment = Oid.FromToken("Story:1005:2231", Meta);
			Oid current = Oid.FromToken("Story:1005", Meta);
			Assert.Same(Meta.GetAssetType("Story"), withMoment.AssetType);
			Assert.Equal(1005, withMoment.Key);
			Assert.NotEqual(current, withMoment);
			Assert.True(current == withMoment.Momentless);
			Assert.Equal(current.GetHashCode(), withMoment.Momentless.GetHashCode());
			Assert.Equal("Story:1005:2230", withMoment.JustBeforeMe().Token);
			Assert.True(Oid.FromToken("NULL", Meta).IsNull);
		}

		[Theory]
		[InlineData("Story")]          // no number
		[InlineData("Story:1:2:3")]    // too many parts
		[InlineData("Nothing:5")]      // unknown asset type
		[InlineData("Story.Name:5")]   // names an attribute, not an asset type
		[InlineData("Story:5:later")]  // moment not a number
		public void BadTokensAreRejected(string token) {
			Assert.Throws<OidException>(() => Oid.FromToken(token, Meta));
			Oid oid;
			Assert.False(Oid.TryFromToken(token, Meta, out oid));
		}
	}
}
