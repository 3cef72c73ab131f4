using System;
using System.IO;
using System.Linq;
using System.Text;
using ElviRa.Meta;
using Xunit;

namespace ElviRa.Domain.Tests {
	// PopulateOriginalEstimate joined to a story model by a business rule row, run by the update
	// batch that saves a story.
	public class PopulateOriginalEstimateTests {
		[Fact]
		public void UpdatingAStoryKeepsAnExistingOriginalEstimate() {
			var model = new MetaModel(TimeZoneInfo.Utc);
			model.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(@"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Story</Name></AssetType>
  <AttributeDefinition><Asset>Story</Asset><Name>Estimate</Name><AttributeType>Numeric</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Story</Asset><Name>OriginalEstimate</Name><AttributeType>Numeric</AttributeType></AttributeDefinition>
  <BusinessRule><Class>ElviRa.Domain.Rules.PopulateOriginalEstimate, ElviRa.Domain</Class><OnInsert>Story</OnInsert><OnUpdate>Story.Estimate</OnUpdate></BusinessRule>
</MetaDataSet>")));
			IMetaModel meta = model;
			IBatch batch = meta.GetBatch();
			batch.Update(meta.GetAssetType("Story"), Oid.FromToken("Story:1000", meta))
				.SetValue(meta.GetAttributeDefinition("Story.Estimate"), 5);
			var store = new SqlCapturingStore();

			batch.Execute(store);

			// The original estimate read before the save is written back when no new one is given;
			// only a missing one is filled from the final estimate.
			string sql = store.Scripts.Single();
			var assignment = System.Text.RegularExpressions.Regex.Match(sql,
				@"select (@\w+)=_\d+\.\[OriginalEstimate\][\s\S]*select (@\w+)=case when \1 is null then @\w+ else \1 end");
			Assert.True(assignment.Success, sql);
			Assert.Contains("[OriginalEstimate]=" + assignment.Groups[2].Value, sql);
		}
	}
}
