/*
 * Checks that both application rules reach the SQL for a plain name update. Two business rule rows
 * in one inline meta model attach the rules to the Application type. One batch changes a single
 * attribute, and SqlCapturingStore turns that batch into one T-SQL script. The assertions then
 * search that script for the privilege test and for each rule's raiserror.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ElviRa.Meta;
using Xunit;

namespace ElviRa.Domain.Tests {
	// PublicApplicationManagementRestrictedToSystemAdmins and ApplicationPublicApplicationCannotBeChangedToPrivate
	// joined to an application model by business rule rows, run by the update batch that saves an application.
	public class PublicApplicationRuleTests {
		[Fact]
		public void SavingAnApplicationChecksTheChangersPrivileges() {
			var model = new MetaModel(TimeZoneInfo.Utc);
			model.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(@"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Application</Name></AssetType>
  <AttributeDefinition><Asset>Application</Asset><Name>Name</Name><AttributeType>Text</AttributeType><NativeValue>true</NativeValue></AttributeDefinition>
  <AttributeDefinition><Asset>Application</Asset><Name>IsPublic</Name><AttributeType>Boolean</AttributeType><NativeValue>true</NativeValue></AttributeDefinition>
  <BusinessRule><Class>ElviRa.Domain.Rules.PublicApplicationManagementRestrictedToSystemAdmins, ElviRa.Domain</Class><OnInsert>Application</OnInsert><OnUpdate>Application</OnUpdate></BusinessRule>
  <BusinessRule><Class>ElviRa.Domain.Rules.ApplicationPublicApplicationCannotBeChangedToPrivate, ElviRa.Domain</Class><OnUpdate>Application</OnUpdate></BusinessRule>
</MetaDataSet>")));
			IMetaModel meta = model;
			IBatch batch = meta.GetBatch();
			// Only Name changes. Both rules are registered on the whole Application type under
			// OnUpdate, so this one change is enough to bring them both in.
			batch.Update(meta.GetAssetType("Application"), Oid.FromToken("Application:1000", meta))
				.SetValue(meta.GetAttributeDefinition("Application.Name"), "Shared");
			var store = new SqlCapturingStore();

			batch.Execute(store);

			// The save refuses the change unless the changer's default role holds ManageConfig.
			string sql = store.Scripts.Single();
			// The mask is ANDed with @p1 and compared with @p1 again, so every bit of @p1 must be
			// set, not just one of them.
			Assert.Contains("(Role_Now.[PrivilegesMask] & @p1)=@p1", sql);
			Assert.Contains("raiserror(N'Violation''PublicApplicationManagementRestrictedToSystemAdmins", sql);
			// This rule is listed only under OnUpdate, and it appears here because the batch is an
			// update.
			Assert.Contains("raiserror(N'Violation''ApplicationPublicApplicationCannotBeChangedToPrivate", sql);
		}
	}
}
