/*
 * Builds a Story model with a Timebox, a self many-to-many Dependencies relation and the
 * StoryJeopardy synthetic attribute, then checks the SQL that computes it.
 */
using System;
using System.IO;
using System.Text;
using ElviRa.Meta;
using Xunit;

namespace ElviRa.Domain.Tests {
	public class StoryJeopardyTests {
		[Fact]
		public void JeopardyIsTheWorstRatioOverTheDependenciesTimeboxes() {
			var meta = new MetaModel(TimeZoneInfo.Utc);
			meta.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(@"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Timebox</Name></AssetType>
  <AssetType><Name>Story</Name></AssetType>
  <AttributeDefinition><Asset>Timebox</Asset><Name>BeginDate</Name><AttributeType>Date</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Timebox</Asset><Name>EndDate</Name><AttributeType>Date</AttributeType></AttributeDefinition>
  <OneToMany><Asset>Story</Asset><Name>Timebox</Name><ParentAsset>Timebox</ParentAsset></OneToMany>
  <ManyToMany><Asset1>Story</Asset1><Relation1>Dependencies</Relation1><Asset2>Story</Asset2><Relation2>Dependants</Relation2></ManyToMany>
  <SyntheticAttributeDefinition><Asset>Story</Asset><Name>Jeopardy</Name><Calculation>ElviRa.Domain.Calculations.StoryJeopardy, ElviRa.Domain</Calculation></SyntheticAttributeDefinition>
</MetaDataSet>")));
			// Worked example: own timebox days 0 to 10 (length 10), dependency timebox days 10 to
			// 14 (length 4): (14 − 0) / (10 + 4) = 1.0. The max keeps the worst dependency, and
			// nullif turns two zero-length timeboxes into null rather than a division by zero.
			string sql = EstimateCalculationTests.SelectSql(meta, "Jeopardy");

			// Dependency end less own begin over both lengths (own timebox \1, a dependency's \2),
			// as a max over the story's dependency links: no dependency, no row, so null.
			Assert.Matches(@"select max\(\(cast\(DateDiff\(Day,(_\d+)\.\[BeginDate\],(_\d+)\.\[EndDate\]\) as float\)/" +
				@"nullif\(\(DateDiff\(Day,\1\.\[BeginDate\],\1\.\[EndDate\]\)\+DateDiff\(Day,\2\.\[BeginDate\],\2\.\[EndDate\]\)\),0\)\)\)\n" +
				@"from dbo\.\[StoryDependencies\] (_\d+)\n.*\n" +
				@"join dbo\.\[Timebox_Now\] \2 .*\n" +
				@"where \(\3\.\[AuditEnd\] is null and \3\.\[StoryID1\]=(_\d+)\.\[ID\]\)\n[\s\S]*" +
				@"left join dbo\.\[Timebox_Now\] \1 on \1\.\[ID\]=\4\.\[TimeboxID\]", sql);
		}
	}
}
