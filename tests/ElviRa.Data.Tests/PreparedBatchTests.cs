/*
 * Pins the exact T-SQL that PreparedBatch writes for batches built in code: a select with a join
 * and filters, nested negated ors, a binary value, an insert with output, a delete, a procedure
 * call and the legacy option against parameter sniffing. The expected scripts show the frame:
 * parameters are declared and filled first, then table variables and locals, then the statements.
 * The select-only batches run under set nocount on and end in an empty ER label. The insert,
 * delete and procedure batches open a transaction with a savepoint, test @@ERROR after the write
 * and roll back to the savepoint on error. The last test checks that unsafe select hints are
 * refused when added.
 */
using System;
using System.Data;
using ElviRa.Data.Sql2k;
using ElviRa.Relational;
using Xunit;

namespace ElviRa.Data.Tests
{
  public class PreparedBatchTests
  {
    // DataStore writes with qualifier "dbo"; ToString gives the script with its parameters.
    static string Sql(Batch batch, PreparedBatchOptions options = null) =>
      new PreparedBatch(batch, options ?? new PreparedBatchOptions { Qualifier = "dbo" }).ToString();

    /// <summary>
    /// Builds the expected script from its lines: a leading newline, the lines joined by \n, then
    /// GO on its own line, so Lines("a", "b") gives "\na\nb\nGO\n".
    /// </summary>
    static string Lines(params string[] lines) => "\n" + string.Join("\n", lines) + "\nGO\n";

    [Fact]
    public void SelectWithJoinAndFilter()
    {
      var batch = new Batch();
      var select = new SimpleSelectStatement();
      var story = select.From("Story", "s");
      var scope = story.InnerJoin("Scope", "p");
      scope.OnFieldEqual("ID", story["ScopeID"]);
      select.Select(story["Name"], "Name");
      select.Select(scope["Name"], "ScopeName");
      // Values become parameters numbered in order of use: 5 becomes @p0 int, and "O'Brien"
      // becomes @p1 nvarchar(4000), filled as N'O''Brien' with its quote doubled.
      select.WhereEqual(story["Estimate"], 5);
      select.WhereEqual(scope["Name"], "O'Brien");
      batch.Statements.Add(select);

      // The two conditions share one parenthesised where joined by and, and the join's on clause
      // puts the joined table's field first, as p.[ID]=s.[ScopeID].
      Assert.Equal(Lines(
        "/*parameters*/ declare @p0 int, @p1 nvarchar(4000)",
        "/*input*/ select @p0=5, @p1=N'O''Brien'",
        "set nocount on",
        "select s.[Name] [Name],p.[Name] [ScopeName]",
        "from dbo.[Story] s",
        "join dbo.[Scope] p on p.[ID]=s.[ScopeID]",
        "where (s.[Estimate]=@p0 and p.[Name]=@p1)",
        "goto OK;ER: ;OK:"), Sql(batch));
    }

    [Fact]
    public void NegatedOrInsideNegatedOrKeepsItsNot()
    {
      var batch = new Batch();
      var select = new SimpleSelectStatement();
      var story = select.From("Story", "s");
      select.Select(story["Name"], "Name");
      // The inner NotOr is an operand of the outer or, so its not must stay inside the outer
      // parentheses, as not (not (a or b) or c).
      select.Where(Predicate.NotOr(Predicate.NotOr(Predicate.IsNull(story["Estimate"]), Predicate.IsNull(story["ScopeID"])), Predicate.IsNull(story["Name"])));
      batch.Statements.Add(select);

      Assert.Contains("where not (not (s.[Estimate] is null or s.[ScopeID] is null) or s.[Name] is null)", Sql(batch));
    }

    [Fact]
    public void BinaryValueIsWrittenAsHex()
    {
      var batch = new Batch();
      var select = new SimpleSelectStatement();
      var story = select.From("Story", "s");
      select.Select(story["Name"], "Name");
      // The bytes 0xAB and 0x01 are written in order as one hex literal; only the input line is
      // checked here.
      select.WhereEqual(story["Hash"], new byte[] { 0xAB, 0x01 });
      batch.Statements.Add(select);

      Assert.Contains("/*input*/ select @p0=0xAB01", Sql(batch));
    }

    [Fact]
    public void InsertWithOutput()
    {
      var batch = new Batch();
      // The table variable is added to TempTables so that its declare comes before the transaction
      // frame, and Inserted("ID") names the new row's ID, which the output clause copies into
      // @created's ID column.
      var created = new TableVariable("created");
      created.DefineColumn("ID", DbType.Int32);
      batch.TempTables.Add(created);
      var insert = new InsertStatement("Story", created);
      insert.Insert("Name", "New story");
      insert.OutputClause.Output("ID", insert.OutputClause.Inserted("ID"));
      batch.Statements.Add(insert);

      // Writing to a real table needs the transaction frame; the output goes into the table variable.
      Assert.Equal(Lines(
        "/*parameters*/ declare @p0 nvarchar(4000)",
        "/*input*/ select @p0=N'New story'",
        "declare @created table([ID] int)",
        "set nocount on;set xact_abort off;begin tran;save tran TX",
        "insert dbo.[Story]([Name])",
        "output inserted.[ID] into @created([ID])",
        "values(@p0)",
        "if @@ERROR<>0 goto ER",
        "goto OK;ER:rollback tran TX;OK:commit"), Sql(batch));
    }

    [Fact]
    public void AFailedDeleteRollsTheBatchBack()
    {
      var batch = new Batch();
      var delete = new DeleteStatement("Story");
      // WhereFieldEqual names a bare column, so the where reads [ID] with no alias.
      delete.WhereFieldEqual("ID", 5);
      batch.Statements.Add(delete);

      // A delete that fails, say on a foreign key, jumps to the rollback like any other write.
      Assert.Equal(Lines(
        "/*parameters*/ declare @p0 int",
        "/*input*/ select @p0=5",
        "set nocount on;set xact_abort off;begin tran;save tran TX",
        "delete dbo.[Story]",
        "where [ID]=@p0",
        "if @@ERROR<>0 goto ER",
        "goto OK;ER:rollback tran TX;OK:commit"), Sql(batch));
    }

    [Fact]
    public void ProcedureCallTakesValuesAsParameters()
    {
      var batch = new Batch();
      // A named input parameter keeps its name, and DbType.String with no length becomes
      // nvarchar(max), while the string and int passed to Parameter become the numbered @p0
      // nvarchar(4000) and @p1 int.
      var path = batch.InputParameter("path", DbType.String, "Root/Child");
      // @tmp0 is declared to receive the procedure's return code, so a nonzero code goes to ER and
      // rolls back just as an error does.
      var proc = new ProcedureStatement("Profile_SaveValue");
      proc.Parameter(path);
      proc.Parameter("x'); drop table Story;--");
      proc.Parameter(42);
      batch.Statements.Add(proc);

      // The text reaches the server only as @p0's value; the return code is checked as well.
      Assert.Equal(Lines(
        "/*parameters*/ declare @path nvarchar(max), @p0 nvarchar(4000), @p1 int",
        "/*input*/ select @path=N'Root/Child', @p0=N'x''); drop table Story;--', @p1=42",
        "declare @tmp0 int",
        "set nocount on;set xact_abort off;begin tran;save tran TX",
        "exec @tmp0=dbo.[Profile_SaveValue] @path,@p0,@p1",
        "if @@ERROR<>0 or @tmp0<>0 goto ER",
        "goto OK;ER:rollback tran TX;OK:commit"), Sql(batch));
    }
  
    [Fact]
    public void LegacySniffingDefeatCopiesParametersIntoLocalsAndHintsCloseTheSelect()
    {
      var batch = new Batch();
      var select = new SimpleSelectStatement();
      var story = select.From("Story", "s");
      select.Select(story["Name"], "Name");
      select.WhereEqual(story["Estimate"], 5);
      batch.Statements.Add(select);
      // With DefeatSniffing set to "legacy", each parameter is declared and filled under a $
      // suffix and then copied into a local with the plain name, which the statement uses; with
      // one condition the where has no parentheses.
      var options = new PreparedBatchOptions { Qualifier = "dbo", DefeatSniffing = "legacy" };
      // As the expected option line shows, the hint text is split at commas, trimmed and stripped
      // of repeats regardless of case, so "recompile, RECOMPILE,maxdop 1" becomes
      // option(recompile,maxdop 1).
      options.SelectHints.Add("recompile, RECOMPILE,maxdop 1");

      Assert.Equal(Lines(
        "/*parameters*/ declare @p0$ int",
        "/*input*/ select @p0$=5",
        "declare @p0 int",
        "select @p0=@p0$",
        "set nocount on",
        "select s.[Name] [Name]",
        "from dbo.[Story] s",
        "where s.[Estimate]=@p0",
        "option(recompile,maxdop 1)",
        "goto OK;ER: ;OK:"), Sql(batch, options));
    }

    [Theory]
    [InlineData("maxdop 1) option(recompile")]
    [InlineData("recompile --")]
    [InlineData(")(")]
    public void HintsThatCouldBreakOutOfTheOptionClauseAreRefused(string hint)
    {
      // Each hint holds a ')' or '--', which could close the option clause early or turn the rest
      // of the line into a comment, and Add throws ArgumentException at once, before any batch is
      // written.
      Assert.Throws<ArgumentException>(() => new PreparedBatchOptions().SelectHints.Add(hint));
    }
  }
}
