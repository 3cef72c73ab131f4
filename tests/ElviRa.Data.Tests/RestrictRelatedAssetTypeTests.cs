using System;
using System.IO;
using System.Linq;
using System.Text;
using ElviRa.Domain.Tests;
using ElviRa.Meta;
using Xunit;

namespace ElviRa.Data.Tests
{
  // RestrictRelatedAssetType joined by a business rule row to a member's owned workitems, which
  // may link stories only; the update batch that saves the member runs its check.
  public class RestrictRelatedAssetTypeTests
  {
    static IMetaModel Model(string types)
    {
      var meta = new MetaModel(TimeZoneInfo.Utc);
      meta.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(@"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Member</Name></AssetType>
  <AssetType><Name>Workitem</Name></AssetType>
  <AssetType><Name>Story</Name><Base>Workitem</Base></AssetType>
  <AssetType><Name>Defect</Name><Base>Workitem</Base></AssetType>
  <AttributeDefinition><Asset>Member</Asset><Name>Name</Name><AttributeType>Text</AttributeType><NativeValue>true</NativeValue></AttributeDefinition>
  <AttributeDefinition><Asset>Workitem</Asset><Name>Name</Name><AttributeType>Text</AttributeType><NativeValue>true</NativeValue></AttributeDefinition>
  <ManyToMany><Asset1>Member</Asset1><Relation1>OwnedWorkitems</Relation1><Asset2>Workitem</Asset2><Relation2>Owners</Relation2></ManyToMany>
  <BusinessRule><Class>ElviRa.Meta.Rules.RestrictRelatedAssetType, ElviRa</Class><Initializer>Member.OwnedWorkitems|" + types + @"</Initializer><OnUpdate>Member.OwnedWorkitems</OnUpdate></BusinessRule>
</MetaDataSet>")));
      return meta;
    }

    // Saves member 20 with a link added to story 1005 and returns the batch's T-SQL.
    static string SaveWithOwnedStory(string types)
    {
      IMetaModel meta = Model(types);
      IBatch batch = meta.GetBatch();
      batch.Update(meta.GetAssetType("Member"), Oid.FromToken("Member:20", meta))
        .SetValues(meta.GetAttributeDefinition("Member.OwnedWorkitems"), false, new object[0], new[] { Oid.FromToken("Story:1005", meta) });
      var store = new SqlCapturingStore();
      batch.Execute(store);
      return store.Scripts.Single();
    }

    // The check fails only for an added ID that none of the listed types' tables holds, so the
    // link to a story passes and a link to a defect is rejected.
    [Fact]
    public void CheckFailsOnlyForAnAddedIDOfNoListedType()
    {
      string sql = SaveWithOwnedStory("Story");
      Assert.Matches(@"if exists \(\nselect \*\nfrom @v1 (_\d+)\nwhere \(\1\.\[Value\] is not null and not exists \(\nselect \*\nfrom dbo\.\[Workitem_Now\] (_\d+)\nwhere \(\2\.\[AssetType\]=@p2 and \2\.\[ID\]=\1\.\[Value\]\)\n\)\)\n\) begin\nraiserror\(N'Violation''RestrictRelatedAssetType'", sql);
      Assert.Contains("@p2='Story'", sql);
    }

    // With two listed types an ID passes when either holds it: one check, not one per type.
    [Fact]
    public void AnIDOfEitherListedTypePasses()
    {
      string sql = SaveWithOwnedStory("Story,Defect");
      Assert.Single(System.Text.RegularExpressions.Regex.Matches(sql, "Violation''RestrictRelatedAssetType'"));
      Assert.Matches(@"\[AssetType\]=@p2 and (_\d+)\.\[ID\]=(_\d+)\.\[Value\]\)\n\) and not exists \(\nselect \*\nfrom dbo\.\[Workitem_Now\] _\d+\nwhere \(_\d+\.\[AssetType\]=@p3 and", sql);
    }
  }
}
