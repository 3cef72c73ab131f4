using System;
using System.IO;
using System.Linq;
using System.Text;
using ElviRa.Meta;
using Xunit;

namespace ElviRa.Domain.Tests {
	// MemberUsesLicenseSync joined to a member model by a business rule row, run by the update
	// batch that saves a member.
	public class MemberLicenseRuleTests {
		static IMetaModel Model() {
			var meta = new MetaModel(TimeZoneInfo.Utc);
			meta.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(@"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Member</Name></AssetType>
  <AttributeDefinition><Asset>Member</Asset><Name>Username</Name><AttributeType>Text</AttributeType><NativeValue>true</NativeValue></AttributeDefinition>
  <AttributeDefinition><Asset>Member</Asset><Name>AssetState</Name><AttributeType>State</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Member</Asset><Name>IsCollaborator</Name><AttributeType>Boolean</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Member</Asset><Name>UsesLicense</Name><AttributeType>Boolean</AttributeType></AttributeDefinition>
  <BusinessRule><Class>ElviRa.Domain.Rules.MemberUsesLicenseSync, ElviRa.Domain</Class><OnInsert>Member</OnInsert><OnUpdate>Member.Username,Member.AssetState,Member.IsCollaborator</OnUpdate></BusinessRule>
</MetaDataSet>")));
			return meta;
		}

		[Fact]
		public void SavingAMemberRecomputesUsesLicense() {
			IMetaModel meta = Model();
			IBatch batch = meta.GetBatch();
			batch.Update(meta.GetAssetType("Member"), Oid.FromToken("Member:1000", meta))
				.SetValue(meta.GetAttributeDefinition("Member.Username"), "jdoe");
			var store = new SqlCapturingStore();

			batch.Execute(store);

			// Not the system member (20), a username, below Closed (a null state counting as
			// Active) and not a collaborator; the result is written with the change.
			string sql = store.Scripts.Single();
			Assert.Contains("@p0=1000, @p1=20", sql);
			var assignment = System.Text.RegularExpressions.Regex.Match(sql,
				@"select (@\w+)=cast\(case when \(@p0<>@p1 and @\w+ is not null and isnull\(@\w+,64\)<128 and (@\w+) is not null and \2=0\) then 1 else 0 end as bit\)");
			Assert.True(assignment.Success, sql);
			Assert.Contains("[UsesLicense]=" + assignment.Groups[1].Value, sql);
		}
	}
}
