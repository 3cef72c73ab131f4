using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text;

namespace ElviRa.Data.Sql2k
{
  /// <summary>
  /// Collects SQL scripts, each tagged with a Phase, and runs them through a DataStore in phase
  /// order; within a phase the scripts keep the order they were queued in. Each script is handed
  /// whole to DataStore.Execute, which splits it on GO lines.
  /// </summary>
  public class DatabaseBuilder
  {
    /// <summary>
    /// The phases in the order they run: pre.* scripts drop what must go; schema.* scripts change
    /// the tables; then tables (DataSchema.sql), functions and procedures are (re)made, so Counter.sql
    /// comes before data.Counter.sql and StringStore.sql after schema.StringStore.sql; the support
    /// objects tagged needTempAssets follow; then the data migrations (needOldStuff before
    /// needOldSchema, so the meta-meta data precedes the meta data); then the scripts that need the
    /// migrated data; the post.* scripts; and last the scripts for a fully upgraded database.
    /// </summary>
    public enum Phase
    {
      dropThingsIfNeeded,
      deployNewStuff,
      makingThingsWork,
      needTempAssets,
      needOldStuff,
      needOldSchema,
      migratedDataComplete,
      readyDuringRebuild,
      upgradedDataComplete
    }

    private sealed class Script
    {
      public string Name;
      public string Sql;
      public Phase Phase;
    }

    private readonly List<Script> _scripts = new List<Script>();

    /// <summary>
    /// Queues the embedded script "&lt;ns&gt;.&lt;folder&gt;.&lt;filename&gt;" of the named assembly,
    /// e.g. ("ElviRa.Data.Sql2k", "ElviRa.Data.Sql2k", "Sql2k", "pre.Clean.sql") reads
    /// "ElviRa.Data.Sql2k.Sql2k.pre.Clean.sql". A missing resource throws here, before anything runs.
    /// </summary>
    public void QueueSql(string ns, string assemblyname, string folder, string filename, Phase phase)
    {
      string resourcename = ns + "." + folder + "." + filename;
      QueueSql(ResourceLoader.LoadString(resourcename, assemblyname), phase, resourcename);
    }

    /// <summary>
    /// Queues SQL text; the name only identifies it in errors.
    /// </summary>
    public void QueueSql(string sql, Phase phase, string name)
    {
      _scripts.Add(new Script { Name = name, Sql = sql, Phase = phase });
    }

    // OrderBy is a stable sort, so queue order holds within a phase.
    private IEnumerable<Script> Ordered()
    {
      return _scripts.OrderBy(script => script.Phase);
    }

    /// <summary>
    /// Runs every script with no command timeout, since a rebuild can take long. A failing script
    /// stops the build; the exception names it.
    /// </summary>
    public void Execute(DataStore store)
    {
      foreach (Script script in Ordered())
      {
        try
        {
          store.Execute(script.Sql, 0);
        }
        catch (Exception e)
        {
          throw new ApplicationException("Database build failed in " + script.Name + " (" + script.Phase + "): " + e.Message, e);
        }
      }
    }

    /// <summary>
    /// The SQL Execute sends, in the same order, each script closed by a GO line.
    /// </summary>
    public override string ToString()
    {
      var text = new StringBuilder();
      foreach (Script script in Ordered())
        text.Append("-- ").Append(script.Name).Append('\n').Append(script.Sql.Trim()).Append("\nGO\n");
      return text.ToString();
    }
  }
}
