/*
 * Checks that saving a timesheet brings the rule on unique member and begin date into the saved
 * SQL. The inline model gives Timesheet a BeginDate and a Member relation to a Member parent. The
 * batch carries one timesheet with both values set, and the single captured script is searched for
 * the rule's raiserror.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ElviRa.Meta;
using Xunit;

namespace ElviRa.Domain.Tests {
	// TimesheetUniqueBeginDateAndMember joined to a timesheet model by a business rule row, run by
	// the batch that saves a timesheet.
	public class TimesheetRuleTests {
		[Fact]
		public void SavingATimesheetChecksForAnotherWithTheSameMemberAndBeginDate() {
			var model = new MetaModel(TimeZoneInfo.Utc);
			model.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(@"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Member</Name></AssetType>
  <AssetType><Name>Timesheet</Name></AssetType>
  <AttributeDefinition><Asset>Member</Asset><Name>Name</Name><AttributeType>Text</AttributeType><NativeValue>true</NativeValue></AttributeDefinition>
  <AttributeDefinition><Asset>Timesheet</Asset><Name>BeginDate</Name><AttributeType>Date</AttributeType><NativeValue>true</NativeValue></AttributeDefinition>
  <OneToMany><Asset>Timesheet</Asset><Name>Member</Name><ParentAsset>Member</ParentAsset></OneToMany>
  <BusinessRule><Class>ElviRa.Domain.Rules.TimesheetUniqueBeginDateAndMember, ElviRa.Domain</Class><OnInsert>Timesheet</OnInsert><OnUpdate>Timesheet</OnUpdate></BusinessRule>
</MetaDataSet>")));
			IMetaModel meta = model;
			IBatch batch = meta.GetBatch();
			// The timesheet has no existing id (Oid.Null), and the rule is registered under both
			// OnInsert and OnUpdate.
			IBatchUpdate timesheet = batch.Update(meta.GetAssetType("Timesheet"), Oid.Null);
			timesheet.SetValue(meta.GetAttributeDefinition("Timesheet.BeginDate"), new DateTime(2024, 3, 4));
			// Member is a one-to-many relation, so it is set from an Oid token. With this line,
			// both values the rule compares are present in the batch.
			timesheet.SetValue(meta.GetAttributeDefinition("Timesheet.Member"), Oid.FromToken("Member:20", meta));
			var store = new SqlCapturingStore();

			batch.Execute(store);

			Assert.Contains("raiserror(N'Violation''TimesheetUniqueBeginDateAndMember", store.Scripts.Single());
		}
	}
}
