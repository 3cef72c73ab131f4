/*
 * Runs the status roll-up business rule through a real update batch and checks the SQL captured by
 * SqlCapturingStore. The model has Story and Task under Workitem, joined by Parent/Children, and
 * StoryStatus and TaskStatus under List, which carries the Order used to rank statuses. The
 * constructor registers two helpers in the Locator: SystemConfigStatusTransitionHelper over a
 * dictionary config, and the internal TeamStatusTransitionHelper, built by reflection over a
 * retriever that reports no team process. Each test may set a config key, then saves a status on
 * Task:1001 and reads the single script. Dispose resets the Locator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ElviRa.DocumentStorage;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.SystemConfig;
using Xunit;

namespace ElviRa.Domain.Tests {
	// TransitionPrimaryWorkitemStatusWhenChildStatusChanges joined by a business rule row to a
	// task's status and run by the update batch; the target statuses come from system config.
	[Collection("Locator")]
	public class StatusRollUpRuleTests : IDisposable {
		class Config : Dictionary<string, string>, ISystemConfigData {
			/// <summary>
			/// Explicit interface indexer returning null for a missing key, where Dictionary's own
			/// indexer would throw; the test with no configured status relies on this.
			/// </summary>
			string ISystemConfigData.this[string name] { get { return TryGetValue(name, out var value) ? value : null; } }
		}

		// The task's team has no process of its own, so the system-wide transitions apply.
		class NoTeamProcess : IDataRetriever {
			readonly IMetaModel _meta;
			public NoTeamProcess(IMetaModel meta) { _meta = meta; }
			/// <summary>
			/// Every query gets one asset for its root oid with Team.HasProcess false and a total
			/// of 1, whatever was selected; the other members throw, so any other lookup fails the
			/// test.
			/// </summary>
			public QueryResult Retrieve(IQuery2 query) {
				var asset = new StandardAsset(query.RootOid);
				asset.LoadAttribute(_meta.GetAttributeDefinition("Task.Team.HasProcess"), false);
				var assets = new AssetList();
				assets.Add(asset);
				return new QueryResult(query, assets, 1);
			}
			public QueryResult Retrieve(IQuery2 query, IAssetCreator assetCreator) { return Retrieve(query); }
			public object RetrieveValue(Oid oid, IAttributeDefinition def) { throw new NotSupportedException(); }
			public Asset Retrieve(Oid oid, AttributeSelection sel) { throw new NotSupportedException(); }
			public Asset Retrieve(Oid oid, params IAttributeDefinition[] defs) { throw new NotSupportedException(); }
			public Asset GetNewAsset(IAssetType assetType, Oid context) { throw new NotSupportedException(); }
		}

		readonly IMetaModel _meta;
		readonly Config _config = new Config();

		public StatusRollUpRuleTests() {
			var meta = new MetaModel(TimeZoneInfo.Utc);
			meta.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(@"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>List</Name></AssetType>
  <AssetType><Name>StoryStatus</Name><Base>List</Base></AssetType>
  <AssetType><Name>TaskStatus</Name><Base>List</Base></AssetType>
  <AssetType><Name>Team</Name></AssetType>
  <AssetType><Name>Workitem</Name></AssetType>
  <AssetType><Name>PrimaryWorkitem</Name><Base>Workitem</Base></AssetType>
  <AssetType><Name>Story</Name><Base>PrimaryWorkitem</Base></AssetType>
  <AssetType><Name>Task</Name><Base>Workitem</Base></AssetType>
  <AttributeDefinition><Asset>List</Asset><Name>Order</Name><AttributeType>Numeric</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Team</Asset><Name>HasProcess</Name><AttributeType>Boolean</AttributeType></AttributeDefinition>
  <OneToMany><Asset>Workitem</Asset><Name>Parent</Name><ParentAsset>Workitem</ParentAsset><ReverseRelation>Children</ReverseRelation></OneToMany>
  <OneToMany><Asset>Workitem</Asset><Name>Team</Name><ParentAsset>Team</ParentAsset></OneToMany>
  <OneToMany><Asset>PrimaryWorkitem</Asset><Name>Status</Name><ParentAsset>StoryStatus</ParentAsset></OneToMany>
  <OneToMany><Asset>Task</Asset><Name>Status</Name><ParentAsset>TaskStatus</ParentAsset></OneToMany>
  <BusinessRule><Class>ElviRa.Domain.Rules.TransitionPrimaryWorkitemStatusWhenChildStatusChanges, ElviRa.Domain</Class><OnUpdate>Task.Status</OnUpdate></BusinessRule>
</MetaDataSet>")));
			_meta = meta;

			var resolver = new DictionaryResolver();
			resolver.Instances[typeof(SystemConfigStatusTransitionHelper)] = new SystemConfigStatusTransitionHelper(_meta, _config);
			// The helper type is internal and is looked up by full name; if it is renamed, GetType
			// returns null and CreateInstance throws ArgumentNullException.
			Type teamHelper = typeof(MetaModelHelper).Assembly.GetType("ElviRa.Domain.Operations.TeamStatusTransitionHelper");
			// Constructor arguments are null, the model and the no-process retriever, in that
			// order.
			resolver.Instances[teamHelper] = Activator.CreateInstance(teamHelper, null, _meta, new NoTeamProcess(_meta));
			Locator.InitializeWith(resolver);
		}

		public void Dispose() { Locator.Reset(); }

		string SaveTaskStatus() {
			IBatch batch = _meta.GetBatch();
			batch.Update(_meta.GetAssetType("Task"), Oid.FromToken("Task:1001", _meta))
				.SetValue(_meta.GetAttributeDefinition("Task.Status"), Oid.FromToken("TaskStatus:5", _meta));
			var store = new SqlCapturingStore();
			// The store answers every select with an empty table, so the rule runs with no stored
			// rows and only its SQL is checked.
			batch.Execute(store);
			return store.Scripts.Single();
		}

		[Fact]
		public void TheParentStoryMovesToTheConfiguredStatus() {
			// Only this key gives the rule a story status to move to; its value is a StoryStatus
			// token.
			_config["QuickActions.StatusChangeTransition.TaskOrTest.StoryStatus"] = "StoryStatus:134";

			string sql = SaveTaskStatus();

			// The parent story takes StoryStatus:134, only when the task gets its first status, its
			// siblings all have one, and the new status ranks above the parent's current one.
			Assert.Contains("@p8=N'Story', @p9=134", sql);
			// The parent's StatusID is copied from a derived row X built from the configured
			// status.
			Assert.Contains("update dbo.[PrimaryWorkitem_Now] set [StatusID]=X.[StatusID]", sql);
			// @p8 and @p9 carry the configured asset type and status id; Rank.Order is that
			// status's rank.
			Assert.Contains("select @p8 [AssetType],@p9 [StatusID],Rank.[Order] [Order]", sql);
			// Guard: the task had no status, now has one, and no sibling without a status exists.
			Assert.Matches(@"if \(@\w+ is null and @\w+ is not null and not exists \(", sql);
			// The parent moves only when its current rank is null or lower than the new status's
			// Order.
			Assert.Matches(@"\(@(\w+) is null or @\1<X\.\[Order\]\)", sql);
		}

		[Fact]
		public void WithNoConfiguredStatusTheParentIsLeftAlone() {
			// With no config key, no update to the parent's table is generated at all.
			string sql = SaveTaskStatus();

			Assert.DoesNotContain("PrimaryWorkitem_Now", sql);
		}
	}
}
