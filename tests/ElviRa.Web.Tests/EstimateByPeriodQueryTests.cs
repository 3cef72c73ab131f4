/*
 * Checks the average throughput of the estimate-by-period report when its results are split into
 * priority series. The test builds a small meta model from XML and registers it with the locator.
 * It loads two done stories in memory, has a mocked data retriever return them for any query, and
 * then reads the first AverageThroughput value from the report's output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.Reports;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>The velocity-by-date report's average throughput.</summary>
	public class EstimateByPeriodQueryTests {
		/// <summary>
		/// PrimaryWorkitem inherits Name and AssetState from BaseAsset, and its Priority relation
		/// points at List, so the path PrimaryWorkitem.Priority.Name resolves through the Name that
		/// List inherits.
		/// </summary>
		const string MetaXml = @"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>BaseAsset</Name></AssetType>
  <AssetType><Name>Scope</Name><Base>BaseAsset</Base></AssetType>
  <AssetType><Name>List</Name><Base>BaseAsset</Base></AssetType>
  <AssetType><Name>PrimaryWorkitem</Name><Base>BaseAsset</Base></AssetType>
  <AttributeDefinition><Asset>BaseAsset</Asset><Name>Name</Name><AttributeType>Text</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>BaseAsset</Asset><Name>AssetState</Name><AttributeType>State</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>List</Asset><Name>Order</Name><AttributeType>Numeric</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>PrimaryWorkitem</Asset><Name>EffectiveAssetState</Name><AttributeType>State</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>PrimaryWorkitem</Asset><Name>Estimate</Name><AttributeType>Numeric</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>PrimaryWorkitem</Asset><Name>DoneDate</Name><AttributeType>Date</AttributeType></AttributeDefinition>
  <OneToMany><Asset>PrimaryWorkitem</Asset><Name>Scope</Name><ParentAsset>Scope</ParentAsset></OneToMany>
  <OneToMany><Asset>PrimaryWorkitem</Asset><Name>Status</Name><ParentAsset>List</ParentAsset></OneToMany>
  <OneToMany><Asset>PrimaryWorkitem</Asset><Name>Priority</Name><ParentAsset>List</ParentAsset></OneToMany>
</MetaDataSet>";

		// Two stories of different priorities, 3 and 5 points, done in the first of two weeks:
		// 8 points over two weeks is 4 a week, however many priority series there are.
		[Fact]
		public void GroupingByPriorityCountsEachPeriodOnce() {
			var model = new MetaModel(TimeZoneInfo.Utc);
			model.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(MetaXml)));
			IMetaModel meta = model;
			// Registers the same model with the locator, so any code that resolves IMetaModel
			// through Env gets this model rather than another.
			Env.UseLocator().Setup(x => x.Resolve<IMetaModel>()).Returns(meta);
			var assets = new AssetList();
			foreach (var (id, priority, estimate) in new[] { (1, "High", 3.0), (2, "Low", 5.0) }) {
				var story = new StandardAsset(new Oid(meta.GetAssetType("PrimaryWorkitem"), id));
				// Priority.Name is loaded straight onto each story as a path value, so no List
				// assets have to exist.
				story.LoadAttribute(meta.GetAttributeDefinition("PrimaryWorkitem.Priority.Name"), priority);
				story.LoadAttribute(meta.GetAttributeDefinition("PrimaryWorkitem.Estimate"), estimate);
				// Both stories share one done date, which falls in the first weekly period of the
				// requested range.
				story.LoadAttribute(meta.GetAttributeDefinition("PrimaryWorkitem.DoneDate"), new DateTime(2024, 1, 2));
				assets.Add(story);
			}
			var services = new Mock<IDataRetriever>();
			// Every query gets back the same two stories, so the result does not depend on how the
			// report builds its query.
			services.Setup(s => s.Retrieve(It.IsAny<IQuery2>())).Returns(new QueryResult { Assets = assets });
			var report = new EstimateByPeriodQuery(meta, services.Object, new Mock<IScopeContextResolver>().Object);

			// The range covers 14 days, which with period 1 and interval Week makes two periods,
			// and grouping by Priority splits the two stories into two series.
			var data = report.Execute(new Dictionary<string, string> {
				{ "scope", "Scope:10" }, { "startDate", "2024-01-01" }, { "endDate", "2024-01-14" },
				{ "period", "1" }, { "interval", "Week" }, { "grouping", "Priority" }
			});

			// The expected value is 8 divided by 2 periods, which is 4; dividing by periods times
			// series would give 8 / 4 = 2.
			Assert.Equal(4.0, data["AverageThroughput"][0]);
		}
	}
}
