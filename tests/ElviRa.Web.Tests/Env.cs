/*
 * Shared fixture for the ElviRa.Web tests: a meta model loaded once from embedded XML, and a
 * mocked locator. UseLocator installs a fresh mock in the static Locator on each call and returns
 * it, so callers can change it further, as LogInViewTests does with DefaultValue.
 */
using System;
using System.IO;
using System.Text;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.WebApi;
using Moq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElviRa.Web.Tests {
	/// <summary>
	/// A small meta model, and a locator answering the few services the code under test resolves
	/// (ElviRa.Web's own container cannot be built: see ContainerTests).
	/// </summary>
	static class Env {
		/// <summary>
		/// Five asset types, each based on BaseAsset. Name is declared on BaseAsset, so lookups
		/// such as Story.Name and Attachment.Name resolve through inheritance; Estimate belongs to
		/// Story and the Blob Content to Attachment.
		/// </summary>
		const string MetaXml = @"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>BaseAsset</Name></AssetType>
  <AssetType><Name>Story</Name><Base>BaseAsset</Base></AssetType>
  <AssetType><Name>Epic</Name><Base>BaseAsset</Base></AssetType>
  <AssetType><Name>Team</Name><Base>BaseAsset</Base></AssetType>
  <AssetType><Name>Attachment</Name><Base>BaseAsset</Base></AssetType>
  <AttributeDefinition><Asset>BaseAsset</Asset><Name>Name</Name><AttributeType>Text</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Story</Asset><Name>Estimate</Name><AttributeType>Numeric</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Attachment</Asset><Name>Content</Name><AttributeType>Blob</AttributeType></AttributeDefinition>
</MetaDataSet>";

		/// <summary>
		/// Built once, on first use of Env, and shared by every test.
		/// </summary>
		public static readonly IMetaModel Meta = LoadMeta();

		static MetaModel LoadMeta() {
			var meta = new MetaModel(TimeZoneInfo.Utc);
			meta.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(MetaXml)));
			return meta;
		}

		/// <summary>
		/// Calls that are not set up get Moq's default value, which is null for these types unless
		/// the caller switches DefaultValue.
		/// </summary>
		public static Mock<IResolver> UseLocator() {
			// The formatters share this one serializer mock.
			var json = new Mock<IJsonSerializer>().Object;
			var r = new Mock<IResolver>();
			r.Setup(x => x.Resolve<IMetaModel>()).Returns(Meta);
			r.Setup(x => x.Resolve<ITypeDefinition>()).Returns(new TypeDefinition());
			r.Setup(x => x.Resolve<IAssetIconService>()).Returns(new AssetIconService());
			r.Setup(x => x.Resolve<V1JsonSerializerFormatter>()).Returns(new V1JsonSerializerFormatter(json));
			r.Setup(x => x.Resolve<UnhandledExceptionLogger>()).Returns(new UnhandledExceptionLogger(new Mock<IExceptionLogger>().Object));
			r.Setup(x => x.Resolve<FullCaseJsonSerializerFormatter>()).Returns(new FullCaseJsonSerializerFormatter(json));
			r.Setup(x => x.Resolve<UnhandledExceptionHandler>()).Returns(new UnhandledExceptionHandler(new FullCaseJsonSerializerFormatter(json)));
			r.Setup(x => x.Resolve<ElviRa.Web.Config.FeatureToggles>()).Returns(new ElviRa.Web.Config.FeatureToggles(new System.Collections.Specialized.NameValueCollection()));
			// Replaces whatever locator an earlier test installed.
			Locator.InitializeWith(r.Object);
			return r;
		}
	}
}
