/*
 * Checks the SQL that the two synthetic estimate attributes produce, and that a model without
 * Estimate fails to load. Model loads XML with the given Story attribute rows plus the two
 * synthetic rows that name the calculation classes. SelectSql asks Story's select statement for
 * one attribute and returns the single script it sends to a capturing store.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ElviRa.Meta;
using Xunit;

namespace ElviRa.Domain.Tests {
	// The estimate roll-up calculations, joined to a model the way the stored meta data joins
	// them: a synthetic attribute row naming the calculation class.
	public class EstimateCalculationTests {
		static MetaModel Model(string storyAttributes) {
			string xml = @"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Story</Name></AssetType>
  " + storyAttributes + @"
  <SyntheticAttributeDefinition><Asset>Story</Asset><Name>OpenEstimate</Name><Calculation>ElviRa.Domain.Calculations.OpenEstimate, ElviRa.Domain</Calculation></SyntheticAttributeDefinition>
  <SyntheticAttributeDefinition><Asset>Story</Asset><Name>ClosedEstimate</Name><Calculation>ElviRa.Domain.Calculations.ClosedEstimate, ElviRa.Domain</Calculation></SyntheticAttributeDefinition>
</MetaDataSet>";
			var meta = new MetaModel(TimeZoneInfo.Utc);
			meta.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
			return meta;
		}

		const string StoryAttributes =
			"<AttributeDefinition><Asset>Story</Asset><Name>Estimate</Name><AttributeType>Numeric</AttributeType></AttributeDefinition>" +
			"<AttributeDefinition><Asset>Story</Asset><Name>EffectiveAssetState</Name><AttributeType>State</AttributeType></AttributeDefinition>";

		/// <summary>
		/// Selects just one attribute, so the script holds only that attribute's expression.
		/// </summary>
		internal static string SelectSql(IMetaModel meta, string attribute) {
			IAssetType story = meta.GetAssetType("Story");
			ISelectStatement select = meta.GetSelectStatement(story, false, DB.Null, Oid.Null);
			select.Select(story.GetAttributeDefinition(attribute));
			var store = new SqlCapturingStore();
			select.Execute(store);
			return store.Scripts.Single();
		}

		[Theory]
		// Open: the estimate while the item is below Closed (128), otherwise 0; closed mirrors it.
		[InlineData("OpenEstimate", "<")]
		[InlineData("ClosedEstimate", ">=")]
		public void EstimateSplitsOnTheClosedState(string attribute, string comparison) {
			string sql = SelectSql(Model(StoryAttributes), attribute);

			// For OpenEstimate, a state of 64 passes 64<128, so the value is Estimate. A state of
			// 128 with a non-null estimate gives 0, and a null estimate stays null. The
			// backreference makes both columns come from the same table alias.
			Assert.Matches(@"case when (\w+)\.\[EffectiveAssetState\]" + comparison + @"128 then \1\.\[Estimate\] when \1\.\[Estimate\] is not null then 0 else null end", sql);
		}

		[Fact]
		public void AStoryWithoutAnEstimateCannotCarryTheRollUp() {
			// Only the state attribute is defined, so the calculations have no Estimate to use.
			string withoutEstimate = "<AttributeDefinition><Asset>Story</Asset><Name>EffectiveAssetState</Name><AttributeType>State</AttributeType></AttributeDefinition>";

			// LoadMeta is expected to throw MetaLoadException, and its message names Story.
			var error = Assert.Throws<MetaLoadException>(() => Model(withoutEstimate));
			Assert.Contains("Story", error.Message);
		}
	}
}
