/*
 * Checks the T-SQL that a negated like filter on the Username principal attribute produces when a
 * Member query is retrieved. The statement is captured by SqlCapturingStore.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ElviRa.Domain.Tests;
using ElviRa.Meta;
using Xunit;

namespace ElviRa.Data.Tests
{
  public class UsernameAttributeDefinitionTests
  {
    static IMetaModel Model()
    {
      var meta = new MetaModel(TimeZoneInfo.Utc);
      // Username is declared as a principal attribute definition, not as a Text attribute.
      meta.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(@"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Member</Name></AssetType>
  <AttributeDefinition><Asset>Member</Asset><Name>Name</Name><AttributeType>Text</AttributeType><NativeValue>true</NativeValue></AttributeDefinition>
  <PrincipalAttributeDefinition><Asset>Member</Asset><Name>Username</Name></PrincipalAttributeDefinition>
</MetaDataSet>")));
      return meta;
    }

    // A like term with polarity false, added in code: the rows whose username lacks the text.
    [Fact]
    public void NegatedLikeSelectsTheUsernamesWithoutTheText()
    {
      IMetaModel meta = Model();
      IAssetType member = meta.GetAssetType("Member");
      var query = new Query2(member);
      query.Selection.Add(member.GetAttributeDefinition("Name"));
      // The false argument is the polarity, so the term keeps rows that do not match.
      query.Filter2.AddOperatorTerm(OpType.Like, false, member.GetAttributeDefinition("Username"), "ann");
      var store = new SqlCapturingStore();

      // Retrieves as Member:20 and captures the single statement.
      new ServicesServices(meta, store, null, Oid.FromToken("Member:20", meta)).Retrieve(query);

      string sql = store.Scripts.Single();
      // The text becomes a parameter with % added on both sides, so it matches anywhere in the
      // username.
      Assert.Contains("/*input*/ select @p0=N'%ann%'", sql);
      // Negation appears as "not" in front of the like.
      Assert.Matches(@"where not _\d+\.\[Username\] like @p0\n", sql);
    }
  }
}
