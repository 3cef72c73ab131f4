using System;
using System.IO;
using System.Linq;
using System.Text;
using ElviRa.Meta;
using Xunit;

namespace ElviRa.Domain.Tests {
	// MessageMustNotBeSent joined to a message model by a business rule row, run by the update
	// batch that saves a message. With no license loaded the Message type itself is held back, so
	// the initializer points the rule at a Notice type of the same shape.
	public class MessageRuleTests {
		[Fact]
		public void SavingAMessageChecksItWasNotSentBefore() {
			var model = new MetaModel(TimeZoneInfo.Utc);
			model.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(@"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Notice</Name></AssetType>
  <AttributeDefinition><Asset>Notice</Asset><Name>Name</Name><AttributeType>Text</AttributeType><NativeValue>true</NativeValue></AttributeDefinition>
  <AttributeDefinition><Asset>Notice</Asset><Name>IsSent</Name><AttributeType>Boolean</AttributeType><NativeValue>true</NativeValue></AttributeDefinition>
  <BusinessRule><Class>ElviRa.Domain.Rules.MessageMustNotBeSent, ElviRa.Domain</Class><Initializer>Notice</Initializer><OnUpdate>Notice</OnUpdate></BusinessRule>
</MetaDataSet>")));
			IMetaModel meta = model;
			IBatch batch = meta.GetBatch();
			batch.Update(meta.GetAssetType("Notice"), Oid.FromToken("Notice:1000", meta))
				.SetValue(meta.GetAttributeDefinition("Notice.Name"), "Reworded");
			var store = new SqlCapturingStore();

			batch.Execute(store);

			Assert.Contains("raiserror(N'Violation''MessageMustNotBeSent", store.Scripts.Single());
		}
	}
}
