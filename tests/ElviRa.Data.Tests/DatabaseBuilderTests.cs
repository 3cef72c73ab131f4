/*
 * Checks that DatabaseBuilder.ToString orders the queued scripts by phase, keeping queue order
 * within a phase.
 */
using ElviRa.Data.Sql2k;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElviRa.Data.Tests
{
  public class DatabaseBuilderTests
  {
    [Fact]
    public void ScriptsRunInPhaseOrderKeepingQueueOrderWithinAPhase()
    {
      // Queued as SystemRebuilder queues them: the phase, not the call order, decides.
      var builder = new DatabaseBuilder();
      builder.QueueSql("exec dbo.Done", DatabaseBuilder.Phase.upgradedDataComplete, "ignore.StringStore.sql");
      builder.QueueSql("insert Counter values(1)", DatabaseBuilder.Phase.needOldStuff, "data.Counter.sql");
      builder.QueueSql("create table Counter(N int)", DatabaseBuilder.Phase.makingThingsWork, "Counter.sql");
      // The GO inside this script stays inside its section rather than splitting it.
      builder.QueueSql("create proc A as return\nGO\ncreate proc B as return", DatabaseBuilder.Phase.makingThingsWork, "Procs.sql");
      builder.QueueSql("drop proc A", DatabaseBuilder.Phase.dropThingsIfNeeded, "pre.Clean.sql");

      // Expected order: dropThingsIfNeeded, then makingThingsWork (Counter.sql before Procs.sql,
      // as queued), then needOldStuff, then upgradedDataComplete. Each script is headed "-- name"
      // and ends with GO.
      Assert.Equal(
        "-- pre.Clean.sql\ndrop proc A\nGO\n" +
        "-- Counter.sql\ncreate table Counter(N int)\nGO\n" +
        "-- Procs.sql\ncreate proc A as return\nGO\ncreate proc B as return\nGO\n" +
        "-- data.Counter.sql\ninsert Counter values(1)\nGO\n" +
        "-- ignore.StringStore.sql\nexec dbo.Done\nGO\n", builder.ToString());
    }
  }
}
