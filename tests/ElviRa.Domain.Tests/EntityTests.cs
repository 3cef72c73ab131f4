/*
 * Checks that a StoryStatus found by token loads lazily: Find issues no query, and the first read
 * of Name retrieves it. RetrievingServices answers every query with its one stored asset and
 * records each query. The test can then count retrieves and check what each one asked for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ElviRa.Agile;
using ElviRa.Meta;
using ElviRa.Model;
using Xunit;
using static ElviRa.Services;

namespace ElviRa.Domain.Tests {
	public class EntityTests {
		// Answers every retrieve with the one stored asset and keeps the queries it was asked.
		class RetrievingServices : IServices {
			public readonly List<IQuery2> Queries = new List<IQuery2>();
			public Asset Stored;
			public QueryResult Retrieve(IQuery2 query) {
				Queries.Add(query);
				var assets = new AssetList();
				assets.Add(Stored);
				return new QueryResult(query, assets, 1);
			}
			public QueryResult Retrieve(IQuery2 query, IAssetCreator assetCreator) { return Retrieve(query); }
			public Oid LoggedIn => null;
			public TimeboxStateList TimeboxStateList => null;
			public object Execute(IOperation operationDefinition, Oid oid, System.Collections.IDictionary args, string changeComment) { throw new NotSupportedException(); }
			public Oid Save(Asset asset, string changecomment) { throw new NotSupportedException(); }
			public Oid Save(Asset asset, SaveReason reason, string changecomment) { throw new NotSupportedException(); }
			public Oid Save(Asset asset) { throw new NotSupportedException(); }
			public IBatchSave SaveBatch(SaveReason reason, string changecomment) { throw new NotSupportedException(); }
			public Asset GetNewAsset(IAssetType assetType, Oid context) { throw new NotSupportedException(); }
		}

		[Fact]
		public void AStatusFoundByTokenLoadsItsNameOnFirstRead() {
			var meta = new MetaModel(TimeZoneInfo.Utc);
			meta.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(@"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>StoryStatus</Name></AssetType>
  <AttributeDefinition><Asset>StoryStatus</Asset><Name>Name</Name><AttributeType>Text</AttributeType><IsBasic>true</IsBasic></AttributeDefinition>
</MetaDataSet>")));
			IMetaModel model = meta;
			// The stored asset carries Name "Done", which is what the retrieve will hand back.
			var done = new StandardAsset(Oid.FromToken("StoryStatus:5", model));
			done.LoadAttribute(model.GetAttributeDefinition("StoryStatus.Name"), "Done");
			var services = new RetrievingServices { Stored = done };

			// Find only wraps the token here, as the still-empty query list shows.
			StoryStatus status = new Repository(services, model).Find<StoryStatus>("StoryStatus:5");

			Assert.Empty(services.Queries);
			Assert.Equal("Done", status.Name);
			// The second read must come from the loaded value. The single query asserted next
			// proves no second retrieve happened.
			Assert.Equal("Done", status.Name);
			IQuery2 query = Assert.Single(services.Queries);
			// The one query is rooted at the status's own OID and selects its Name.
			Assert.Equal(done.Oid, query.RootOid);
			Assert.Contains(model.GetAttributeDefinition("StoryStatus.Name"), query.Selection);
		}
	}
}
