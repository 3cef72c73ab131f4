using System;
using System.IO;
using System.Text;
using ElviRa.Meta;
using Xunit;

namespace ElviRa.Core.Tests {
	public class MetaModelTests {
		/// <summary>
		/// Name is declared on BaseAsset only, so Story gets it through its Base.
		/// </summary>
		const string Meta = @"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>BaseAsset</Name></AssetType>
  <AssetType><Name>Story</Name><Base>BaseAsset</Base><ViewRights>ViewStories</ViewRights></AssetType>
  <AttributeDefinition><Asset>BaseAsset</Asset><Name>Name</Name><AttributeType>Text</AttributeType><IsRequired>true</IsRequired></AttributeDefinition>
  <AttributeDefinition><Asset>Story</Asset><Name>Estimate</Name><AttributeType>Numeric</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Story</Asset><Name>ClosedDate</Name><AttributeType>Date</AttributeType></AttributeDefinition>
</MetaDataSet>";

		/// <summary>
		/// Each call parses the XML into a new MetaModel, so tests never share one instance.
		/// </summary>
		internal static MetaModel Load() {
			var meta = new MetaModel(TimeZoneInfo.Utc);
			meta.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(Meta)));
			return meta;
		}

		[Fact]
		public void LoadsAssetTypesAndAttributes() {
			IMetaModel meta = Load();
			IAssetType story = meta.GetAssetType("Story");
			Assert.Same(meta.GetAssetType("BaseAsset"), story.Base);
			Assert.Equal(AttributeType.Text, story.GetAttributeDefinition("Name").AttributeType);
			Assert.True(story.GetAttributeDefinition("Name").IsRequired);
			// Looked up by the dotted Asset.Attribute token rather than through the asset type.
			Assert.Equal(AttributeType.Numeric, meta.GetAttributeDefinition("Story.Estimate").AttributeType);
		}
	}
}
