/*
 * Checks that a business rule registered in the meta XML as OnInsert for Story.Source runs when a
 * batch inserts a Story that sets only Name. The rule class is the nested FillSource, found by its
 * assembly-qualified name, and it records each attribute it fills in a static list. The batch runs
 * against NullStore, which needs no server, and the test then reads that list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using ElviRa.Data;
using ElviRa.Meta;
using ElviRa.Relational;
using Xunit;

namespace ElviRa.Core.Tests {
	public class AssetInsertTests {
		const string Meta = @"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Story</Name></AssetType>
  <AttributeDefinition><Asset>Story</Asset><Name>Name</Name><AttributeType>Text</AttributeType><NativeValue>true</NativeValue></AttributeDefinition>
  <AttributeDefinition><Asset>Story</Asset><Name>Source</Name><AttributeType>Text</AttributeType><NativeValue>true</NativeValue></AttributeDefinition>
  <BusinessRule><Class>ElviRa.Core.Tests.AssetInsertTests+FillSource, ElviRa.Core.Tests</Class><OnInsert>Story.Source</OnInsert></BusinessRule>
</MetaDataSet>";

		// Fills Story.Source on insert and records the attribute it filled.
		public class FillSource : IAssignmentRule {
			/// <summary>
			/// Static, so it outlives any one rule instance and any one test run; the test clears
			/// it before executing the batch.
			/// </summary>
			public static readonly List<string> Filled = new List<string>();
			IMetaModel _meta;
			public string Name => null;
			/// <summary>
			/// Keeps the meta model that Process later needs to look up Story.Source.
			/// </summary>
			public void Initialize(IMetaModel meta, string name, string initializer) { _meta = meta; }
			/// <summary>
			/// Sets Source to "Web" through the rule context, then records the token of the
			/// attribute it set.
			/// </summary>
			public void Process(IAssignmentRuleContext ctx) {
				IAttributeDefinition source = _meta.GetAttributeDefinition("Story.Source");
				ctx.SetNewValue(source, "Web");
				Filled.Add(source.Token);
			}
		}

		// A data store with no server: every select gets an empty result.
		class NullStore : IDataStore {
			public void Execute(Batch batch) {
				// Only statements that are both selects and result producers get a result: one
				// empty DataTable each, so every read finds no rows.
				foreach(Statement statement in batch.Statements)
					if(statement is SelectStatement && statement is IResultProducer producer)
						producer.Add(new DataTable());
			}
			public void BeginTransaction() {}
			public void CommitTransaction() {}
			public void RollbackTransaction() {}
			public void ReadBlob(BlobInfo info, Stream destination) {}
			public void WriteBlob(BlobInfo info, Stream source) {}
			public IDictionary<string, object> GetServerInfo() { return new Dictionary<string, object>(); }
		}

		// Source is not given, so only its insert rule can fill it in.
		[Fact]
		public void InsertRuleOfAnAttributeLeftUnsetFillsItIn() {
			var model = new MetaModel(TimeZoneInfo.Utc);
			model.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(Meta)));
			IMetaModel meta = model;
			IBatch batch = meta.GetBatch();
			// The test relies on Oid.Null as the ID making this an insert, which is what brings
			// the OnInsert rule into play; Source is left unset.
			batch.Update(meta.GetAssetType("Story"), Oid.Null).SetValue(meta.GetAttributeDefinition("Story.Name"), "Login page");
			FillSource.Filled.Clear();

			batch.Execute(new NullStore());

			// Exactly one entry: the rule ran once, and for Story.Source.
			Assert.Equal(new[] { "Story.Source" }, FillSource.Filled);
		}
	}
}
