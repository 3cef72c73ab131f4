/*
 * Checks that a concept name containing an apostrophe reaches the retrieval query as a single
 * quoted value with the apostrophe doubled, whether a topic is being pinned to the concept or
 * topics are being listed by it. The mocked services capture each query passed to Retrieve and
 * answer with an empty asset list.
 */
using System;
using System.IO;
using System.Text;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	public class TopicServiceTests {
		const string MetaXml = @"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>BaseAsset</Name></AssetType>
  <AssetType><Name>Topic</Name><Base>BaseAsset</Base></AssetType>
  <AssetType><Name>Concept</Name><Base>BaseAsset</Base></AssetType>
  <AttributeDefinition><Asset>BaseAsset</Asset><Name>Name</Name><AttributeType>Text</AttributeType></AttributeDefinition>
</MetaDataSet>";

		// A concept name with a quote is looked up as that very name.
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void AConceptNameWithAQuoteIsMatchedWhole(bool toggle) {
			var meta = new MetaModel(TimeZoneInfo.Utc);
			meta.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(MetaXml)));
			IQuery2 query = null;
			var services = new Mock<IServices>();
			services.Setup(s => s.Retrieve(It.IsAny<IQuery2>())).Callback<IQuery2>(q => query = q).Returns(new QueryResult { Assets = new AssetList() });
			var topics = new TopicService(new Mock<IMappingBuilder> { DefaultValue = DefaultValue.Mock }.Object, null, services.Object, meta);
			if (toggle) {
				topics.TogglePinnedToConcept("Topic:1", true, "Bob's");
			} else {
				// Listing by concept throws on the empty result, but Retrieve has already captured
				// the query, so the filter check below still applies.
				Assert.Throws<DataException>(() => topics.GetTopicsByConcept("Bob's"));
			}
			Assert.Equal("Name='Bob''s'", query.Filter2.Token);
		}
	}
}
