/*
 * Checks that the YAML structured-query runner turns text into Query2 objects and refuses
 * malformed input with InvalidQueryException messages. Each Runner sits over a meta model loaded
 * from XML with one Story type, plus a Services class that keeps the last query given to Retrieve
 * and answers an empty list. Assertions therefore inspect the built query and never touch data.
 * Each test calls ToList on QueryToResults so every query in the text runs before it asserts.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using ElviRa.Meta;
using ElviRa.StructuredQuery;
using Xunit;

namespace ElviRa.Data.Tests
{
  public class StructuredQueryTests
  {
    // Keeps the query the runner built and answers with no assets; the data store is not needed.
    class Services : IServices
    {
      /// <summary>
      /// Holds only the most recent query. When one text holds several queries, this is the last
      /// one run.
      /// </summary>
      public IQuery2 Last;
      public QueryResult Retrieve(IQuery2 query) { Last = query; return new QueryResult(query, new AssetList(), 0); }
      public QueryResult Retrieve(IQuery2 query, IAssetCreator assetCreator) => Retrieve(query);
      public Asset GetNewAsset(IAssetType assetType, Oid context) => throw new NotSupportedException();
      public Oid Save(Asset asset, string changecomment) => throw new NotSupportedException();
      public Oid Save(Asset asset, ElviRa.Services.SaveReason reason, string changecomment) => throw new NotSupportedException();
      public Oid Save(Asset asset) => throw new NotSupportedException();
      public ElviRa.Services.IBatchSave SaveBatch(ElviRa.Services.SaveReason reason, string changecomment) => throw new NotSupportedException();
      public object Execute(IOperation operationDefinition, Oid oid, IDictionary args, string changeComment) => throw new NotSupportedException();
      public Oid LoggedIn => Oid.Null;
      public TimeboxStateList TimeboxStateList => null;
    }

    /// <summary>
    /// Story's short name and default order are both Name; Estimate is its only other attribute.
    /// </summary>
    const string Meta = @"<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Story</Name><ShortNameAttribute>Name</ShortNameAttribute><DefaultOrderByAttribute>Name</DefaultOrderByAttribute></AssetType>
  <AttributeDefinition><Asset>Story</Asset><Name>Name</Name><AttributeType>Text</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Story</Asset><Name>Estimate</Name><AttributeType>Numeric</AttributeType></AttributeDefinition>
</MetaDataSet>";

    static Runner NewRunner(Services services)
    {
      var meta = new MetaModel(TimeZoneInfo.Utc);
      meta.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(Meta)));
      return new Runner(meta, services, true);
    }

    [Fact]
    public void YamlQueryBecomesQuery2()
    {
      var services = new Services();
      // The where value O'Brien is expected back quoted with a doubled apostrophe. The leading
      // minus in -Estimate is expected as a descending sort on Story.Estimate.
      const string yaml = "from: Story\nselect:\n  - Name\n  - Estimate\nwhere:\n  Name: O'Brien\nfilter:\n  - Estimate>'3'\nsort:\n  - -Estimate\npage:\n  start: 10\n  size: 5\n";

      var results = NewRunner(services).QueryToResults(yaml).ToList();

      var query = (Query2)services.Last;
      Assert.Single(results);
      Assert.Equal("Story", query.AssetType.Token);
      Assert.Equal(new[] { "Story.Name", "Story.Estimate" }, query.Selection.Cast<IAttributeDefinition>().Select(d => d.Token));
      // Expected order puts the filter clause first and the where clause after it, joined by &.
      Assert.Equal("Estimate>'3'&Name='O''Brien'", query.Filter2.ToString());
      Assert.Equal("-Story.Estimate", query.OrderBy.ToString());
      Assert.Equal(10, query.Paging.Start);
      Assert.Equal(5, query.Paging.Size);
    }

    [Fact]
    public void EachQueryOfARootSequenceRuns()
    {
      var services = new Services();

      // A root sequence of two mappings. Only the second carries find and needTotal, so Last
      // showing them proves both ran in order.
      var results = NewRunner(services).QueryToResults("- from: Story\n- from: Story\n  find: abc\n  needTotal: true\n").ToList();

      Assert.Equal(2, results.Count);
      Assert.Equal("abc", ((Query2)services.Last).Find.Value);
      Assert.True(((Query2)services.Last).NeedTotal);
    }

    /// <summary>
    /// Bad keys across the whole text go into one message, with node paths joined by ' | '. Inside
    /// a sequence the path names the query by its 1-based position, as in "query 2".
    /// </summary>
    [Theory]
    [InlineData("from: Story\nbogus: 1\npage:\n  start: 0\n  size: 1\n  foo: 2\n", "Invalid key at node(s): root->bogus | root->page->foo")]
    [InlineData("- from: Story\n- from: Story\n  selct: Name\n", "Invalid key at node(s): root at query 2->selct")]
    [InlineData("just text\n", "Root item must be a query mapping, or a sequence of query mappings")]
    [InlineData("select: Name\n", "Improper from clause")]
    public void InvalidQueriesAreRefused(string yaml, string message)
    {
      var runner = NewRunner(new Services());

      var error = Assert.Throws<InvalidQueryException>(() => runner.QueryToResults(yaml).ToList());
      Assert.Equal(message, error.Message);
    }
  }
}
