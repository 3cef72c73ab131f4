/*
 * Checks that a cumulative-flow moment row names its group "NONE" when the group attribute is
 * loaded as DBNull.
 */
using ElviRa.Web.Reports;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>The light row the cumulative-flow report reads its groups from.</summary>
	public class CumulativeFlowTests {
		[Fact]
		public void RowWithoutGroupIsNamedNone() {
			var group = Env.Meta.GetAttributeDefinition("Story.Estimate");
			var name = Env.Meta.GetAttributeDefinition("Story.Name");
			// Only Story.Estimate counts as the group and only Story.Name as the group name; the
			// other predicates match nothing.
			IAssetCreator creator = new PrimaryWorkitemMomentAssetManager {
				IsEstimateAttrDef = d => false, IsChangeDateDef = d => false, IsRetireDateDef = d => false,
				IsGroupAttributeDefinition = d => d == group, IsGroupNameAttributeDefinition = d => d == name
			};
			var row = creator.CreateNewAsset(Oid.Null);
			row.LoadAttribute(group, System.DBNull.Value);
			Assert.Equal("NONE", row.GetAttributeValue(name));
		}
	}
}
