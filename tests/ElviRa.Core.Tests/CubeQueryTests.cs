using System;
using System.Data;
using ElviRa.Meta;
using Xunit;

namespace ElviRa.Core.Tests {
	public class CubeQueryTests {
		// February begins after the cutoff, so the sums hold January only; a story closed in
		// February falls outside them.
		[Fact]
		public void PointEventInAPeriodAfterTheCutoffIsNotSummed() {
			IMetaModel meta = MetaModelTests.Load();
			IAttributeDefinition closed = meta.GetAttributeDefinition("Story.ClosedDate");
			IAttributeDefinition estimate = meta.GetAttributeDefinition("Story.Estimate");
			var timeline = new DataTable();
			timeline.Columns.Add("Display", typeof(string));
			timeline.Columns.Add("Begin", typeof(DateTime));
			timeline.Columns.Add("End", typeof(DateTime));
			timeline.Rows.Add("Jan", new DateTime(2020, 1, 1), new DateTime(2020, 2, 1));
			timeline.Rows.Add("Feb", new DateTime(2020, 2, 1), new DateTime(2020, 3, 1));
			var story = new StandardAsset(meta.GetAssetType("Story"), Oid.FromToken("Story:1005", meta));
			story.LoadAttribute(closed, new DateTime(2020, 2, 10));
			story.LoadAttribute(estimate, 3.0);
			var details = new AssetList();
			details.Add(story);

			DataTable sums = CubeQuery.SumGroupedByTime("Closed", timeline, details, closed, new[] { estimate }, new DateTime(2020, 1, 15));

			Assert.Equal(2, sums.Rows.Count);
			// January has no story closed in it, so its sum is DBNull rather than zero.
			Assert.Equal(DBNull.Value, sums.Rows[0]["Story_Estimate"]);
			// February's row is still there; it only goes without a sum because it lies past the
			// cutoff.
			Assert.Equal(DBNull.Value, sums.Rows[1]["Story_Estimate"]);
		}
	}
}
