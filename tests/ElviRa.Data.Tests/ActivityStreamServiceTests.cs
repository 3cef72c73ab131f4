using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using ElviRa.Data.Sql2k;
using ElviRa.EventStore.ActivityStreams;
using ElviRa.Meta;
using ElviRa.Relational;
using Xunit;

namespace ElviRa.Data.Tests
{
  public class ActivityStreamServiceTests
  {
    // Finds every anchor as stream row 7 of 2 Jan 2020, keeps the T-SQL of each batch and gives
    // every select an empty one-column result.
    class Store : IDataStore
    {
      public readonly List<string> Scripts = new List<string>();

      public void Execute(Batch batch)
      {
        Scripts.Add(new PreparedBatch(batch, new PreparedBatchOptions { Qualifier = "dbo" }).ToString());
        foreach (Variable variable in batch.Variables)
          if (variable.Output)
            variable.Value = variable.Name.ToString() == "ActivityStreamId" ? (object)7 : new DateTime(2020, 1, 2, 0, 0, 0, DateTimeKind.Utc);
        foreach (Statement statement in batch.Statements)
          if (statement is SelectStatement && statement is IResultProducer producer)
          {
            var result = new DataTable();
            result.Columns.Add("Body", typeof(string));
            producer.Add(result);
          }
      }

      public void BeginTransaction() {}
      public void CommitTransaction() {}
      public void RollbackTransaction() {}
      public void ReadBlob(BlobInfo info, Stream destination) {}
      public void WriteBlob(BlobInfo info, Stream source) {}
      public IDictionary<string, object> GetServerInfo() { return new Dictionary<string, object>(); }
    }

    // A row dated beyond the anchor belongs on the page whatever its stream row id; the id only
    // orders rows of the anchor's own date, as the sort does.
    [Theory]
    [InlineData(DirectionFilter.Back, "<")]
    [InlineData(DirectionFilter.Forward, ">")]
    public void PagingFromAnActivityTakesEveryRowDatedBeyondItWhateverItsRowId(DirectionFilter direction, string beyond)
    {
      var meta = new MetaModel(TimeZoneInfo.Utc);
      meta.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes("<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'><AssetType><Name>Member</Name></AssetType></MetaDataSet>")));
      var store = new Store();

      new ActivityStreamService(store, meta).GetActivities("mine", Guid.NewGuid(), direction, 10, new List<Verb>(), Oid.FromToken("Member:20", meta));

      Assert.Matches(@"\((\w+)\.\[DateOccurred\]" + beyond + @"(@p\d+) or \(\1\.\[DateOccurred\]=\2 and \1\.\[ActivityStreamId\]" + beyond + @"@p\d+\)\)", store.Scripts[1]);
    }
  }
}
