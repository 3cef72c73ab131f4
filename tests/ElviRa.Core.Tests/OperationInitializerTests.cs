/*
 * Checks that OperationInitializer names a new Operation after the asset type given as its
 * context. The meta XML declares AssetType and Operation assets, with a one-to-many link from each
 * Operation to an AssetType. The nested Services answers every query with one prepared AssetType
 * asset, so whatever the initializer asks for, it gets the asset whose Name is "Story".
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using ElviRa.Meta;
using ElviRa.Meta.Initializers;
using Xunit;

namespace ElviRa.Core.Tests {
	public class OperationInitializerTests {
		const string Meta = @"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>AssetType</Name></AssetType>
  <AssetType><Name>Operation</Name></AssetType>
  <AttributeDefinition><Asset>AssetType</Asset><Name>Name</Name><AttributeType>Text</AttributeType><NativeValue>true</NativeValue></AttributeDefinition>
  <AttributeDefinition><Asset>Operation</Asset><Name>AssetTypeName</Name><AttributeType>Text</AttributeType><NativeValue>true</NativeValue></AttributeDefinition>
  <AttributeDefinition><Asset>Operation</Asset><Name>ExecuteRights</Name><AttributeType>LongInt</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Operation</Asset><Name>ExecutePrivileges</Name><AttributeType>LongInt</AttributeType></AttributeDefinition>
  <OneToMany><Asset>Operation</Asset><Name>Asset</Name><ParentAsset>AssetType</ParentAsset></OneToMany>
</MetaDataSet>";

		// Answers every query with the one AssetType asset it was given.
		class Services : IServices {
			/// <summary>
			/// The asset every query returns; it must be set before the initializer runs.
			/// </summary>
			public Asset Found;
			/// <summary>
			/// Ignores the query's filter and reports a total of 1.
			/// </summary>
			public QueryResult Retrieve(IQuery2 query) => new QueryResult(query, new AssetList { Found }, 1);
			public QueryResult Retrieve(IQuery2 query, IAssetCreator assetCreator) => Retrieve(query);
			/// <summary>
			/// These members throw, so any call the initializer makes beyond Retrieve, LoggedIn or
			/// TimeboxStateList fails the test.
			/// </summary>
			public Asset GetNewAsset(IAssetType assetType, Oid context) => throw new NotSupportedException();
			public Oid Save(Asset asset, string changecomment) => throw new NotSupportedException();
			public Oid Save(Asset asset, ElviRa.Services.SaveReason reason, string changecomment) => throw new NotSupportedException();
			public Oid Save(Asset asset) => throw new NotSupportedException();
			public ElviRa.Services.IBatchSave SaveBatch(ElviRa.Services.SaveReason reason, string changecomment) => throw new NotSupportedException();
			public object Execute(IOperation operationDefinition, Oid oid, IDictionary args, string changeComment) => throw new NotSupportedException();
			public Oid LoggedIn => Oid.Null;
			public TimeboxStateList TimeboxStateList => null;
		}

		// The context is the AssetType asset for Story, so the new operation belongs to Story.
		[Fact]
		public void OperationTakesTheNameOfTheContextAssetType() {
			var model = new MetaModel(TimeZoneInfo.Utc);
			model.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(Meta)));
			IMetaModel meta = model;
			IAssetType assetType = meta.GetAssetType("AssetType");
			// The ID AssetType:42 becomes the context passed to the initializer.
			var story = new StandardAsset(assetType, Oid.FromToken("AssetType:42", meta));
			// Loads Name as a stored value; this "Story" is what the operation is expected to
			// copy.
			story.LoadAttribute(assetType.GetAttributeDefinition("Name"), "Story");
			var operation = new StandardAsset(meta.GetAssetType("Operation"));

			// The context is story.Oid, and the services hand back story for any query made from
			// it.
			new OperationInitializer().InitializeNewAsset(operation, story.Oid, new Services { Found = story }, meta);

			// AssetTypeName must equal the context asset's Name.
			Assert.Equal("Story", operation.GetAttributeValue("AssetTypeName"));
		}
	}
}
