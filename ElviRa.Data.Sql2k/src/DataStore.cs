/*
 * Runs SQL against one SQL Server connection and keeps transaction control statements in a text
 * queue that is prepended to whatever command runs next, so a BEGIN or SAVE travels with the work
 * it protects. Public entry points open the connection if needed, flush the queue, run their work,
 * and close the connection again only when no transaction is active, which keeps a transaction
 * bound to one open connection. Prepared batches are retried on retryable failures outside
 * transactions and logged when they fail. It also gathers diagnostic server information, generates
 * schema DDL from an XML schema through an embedded XSLT, summarizes parameters for logging, and
 * builds stores through a factory that normalizes the connection string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Xsl;
using System.Data.SqlClient;
using Microsoft.SqlServer.Server;
using ElviRa.Relational;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Data.Sql2k
{
  public class DataStore : IDataStore
  {
    /// <summary>
    /// Shared by every instance and built once from configuration; the fixed hints are added before
    /// the configurable ones, and a repeated hint is kept only once.
    /// </summary>
    private static readonly PreparedBatchOptions _options;

    private readonly IExceptionLogger _logger;
    private readonly SqlConnection _cn;

    // Number of active Begin/Commit cycles.
    // Entering BeginTransaction if DataStore is already in transaction
    // means save transaction (allowing for nested logical transactions).
    private int _depth;
    
    private readonly ICaptiveDependencyDetector _captiveDependencyDetector;

    static DataStore()
    {
      _options = new PreparedBatchOptions
      {
        Qualifier = "dbo",
        DefeatSniffing = Configuration.DefeatSniffing,
        UseOffsetPaging = Configuration.UseOffsetPaging,
        ExplicitDropTempTables = Configuration.ExplicitDropTempTables
      };
      _options.SelectHints.Add(Configuration.SelectHintsFixed);
      _options.SelectHints.Add(Configuration.SelectHints);
    }

    /// <summary>
    /// Transaction statements waiting to run; each path that sends SQL to the server takes this
    /// text first and empties it, so the statements run in the order they were queued.
    /// </summary>
    private readonly StringBuilder _queuedSql = new StringBuilder();

		internal DataStore(string connectionstring, IExceptionLogger logger, ICaptiveDependencyDetector captiveDependencyDetector)
    {
	    _logger = logger;
      // A null detector is replaced by a no-op default, so the field is never null.
      _captiveDependencyDetector = captiveDependencyDetector ?? NoOpCaptiveDependencyDetector.Default;
      _cn = new SqlConnection(connectionstring);
    }

    /// <summary>
    /// Two stores are equal when their connection strings match exactly, whatever their transaction
    /// depth or queued SQL.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null || GetType() != obj.GetType()) return false;

      var dataStore = obj as DataStore;
      return _cn.ConnectionString.Equals(dataStore._cn.ConnectionString);
    }

    public override int GetHashCode()
    {
      return _cn.ConnectionString.GetHashCode();
    }

    public bool InTransaction { get { return _depth > 0; } }

    /// <summary>
    /// Only queues SQL, and nothing reaches the server until the next command. The outermost call
    /// queues a read committed BEGIN TRANSACTION, and nested calls queue a savepoint named after
    /// the current depth, so a second Begin queues "save tran NTX1" and raises the depth to 2.
    /// </summary>
    public void BeginTransaction()
    {
      if (!InTransaction)
        QueueSql("set transaction isolation level read committed begin transaction");
      else
        QueueSql("save tran NTX" + _depth);

      _depth++;
    }

    /// <summary>
    /// Only the outermost commit sends COMMIT, and inner commits just lower the depth. Because
    /// Execute is used, the connection is closed after the final commit once the depth is zero.
    /// </summary>
    public void CommitTransaction()
    {
      if (!InTransaction)
        throw new InvalidOperationException("No transaction is in progress");

      if (--_depth == 0)
        Execute("commit");
    }

    public void RollbackTransaction()
    {
      if (!InTransaction)
        throw new InvalidOperationException("No transaction is in progress");

      if (--_depth == 0)
        Execute("if @@trancount>0 rollback");
      else
        QueueSql("if @@trancount>0 rollback tran NTX" + _depth);
    }

    private class ExecutionException : Exception
    {
      public ExecutionException(string sql, Exception innerException) : base("Data Execution failed\n"+sql, innerException) { }
    }

    /// <summary>
    /// Returns the DDL text produced by applying the embedded XSD-2-DDL stylesheet to the given
    /// schema stream; the stylesheet is loaded again on every call.
    /// </summary>
    public static string GenerateSchemaDDL(Stream sourceschema)
    {
      XslCompiledTransform transform = LoadDDLTransform();

      // A null XmlResolver stops the reader from resolving external references in the schema.
      using(var sourcereader = new XmlTextReader(sourceschema) { XmlResolver = null })
      using(var writer = new StringWriter())
      {
        transform.Transform(sourcereader, null, writer);
        return writer.GetStringBuilder().ToString();
      }
    }

    private static XslCompiledTransform LoadDDLTransform()
    {
      var transform = new XslCompiledTransform();

      using (XmlReader reader = ResourceLoader.LoadClassXmlReader("XSD-2-DDL.xslt", typeof(DataStore)))
        transform.Load(reader, XsltSettings.TrustedXslt, null);

      return transform;
    }

    public IDataReader Table(string tablename)
    {
      return Table(tablename, "*", null);
    }

    public IDataReader Table(string tablename, string where)
    {
      return Table(tablename, "*", where);
    }

    public IDataReader Table(string tablename, string[] columns)
    {
      return Table(tablename, string.Join(",", columns), null);
    }

    /// <summary>
    /// Builds "select &lt;columns&gt; [from dbo.[table]] [where ...]" with the queued SQL in front.
    /// For example, ("Orders", "*", "id=1") gives "select * from dbo.[Orders] where id=1", and an
    /// empty table name leaves the from clause out.
    /// </summary>
    public IDataReader Table(string tablename, string columns, string where)
    {
      var behavior = CommandBehavior.SingleResult;

      // When this call opens the connection, CloseConnection hands the closing to the reader, so
      // the caller must dispose the reader; an already open connection, as during a transaction,
      // stays open.
      if (_cn.State != ConnectionState.Open)
      {
        _cn.Open();
        behavior |= CommandBehavior.CloseConnection;
      }

      string sql = "select " + columns;
      if (!string.IsNullOrEmpty(tablename)) sql += " from " + _options.Qualifier + ".[" + tablename + "]";
      if (!string.IsNullOrEmpty(where)) sql += " where " + where;

      // Pending sql is included inside of the reader command. Pending sql won't be executed until the reader closes.
      sql = _queuedSql + sql;
      _queuedSql.Length = 0;

      // Disposing the command does not close the reader it returned.
      using (var select = new SqlCommand(sql, _cn))
        return select.ExecuteReader(behavior);
    }

    private void QueueSql(string sql)
    {
      _queuedSql.AppendLine(sql.Trim());
    }

    /// <summary>
    /// Matches a line that holds only GO (any case, optional spaces, tabs and CR) together with its
    /// newline, so splitting on it removes the separator lines; "a\nGO\nb" splits into "a\n" and
    /// "b".
    /// </summary>
    private static readonly Regex _rxGo = new Regex(@"^[ \t]*GO[ \t]*\r?$\n?",
      RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);

    internal static string[] SplitSqlBatches(string sql)
    {
      return _rxGo.Split(sql);
    }
	  
    /// <summary>
    /// Queued transaction statements are flushed before the prepared batch, so the batch runs
    /// inside any transaction they begin.
    /// </summary>
    public void Execute(Relational.Batch batch)
    {
      try
      {
        EnsureOpenConnection();
        ExecuteQueuedSql();
        PreparedBatch pb = new PreparedBatch(batch, _options);
        ExecuteWithRetry(pb);
      }
      finally
      {
        EnsureClosedConnection();
      }
    }

    private void EnsureOpenConnection()
    {
      if (_cn.State != ConnectionState.Open)
        _cn.Open();
    }

    /// <summary>
    /// The connection stays open while a transaction is active because the server transaction lives
    /// on that connection.
    /// </summary>
    private void EnsureClosedConnection()
    {
      if (_depth == 0)
        _cn.Close();
    }

    private static readonly int MaxAttempts = 3; // don't want to burn too many resources spinning the log
    
    /// <summary>
    /// Runs the batch up to MaxAttempts times. A DataException propagates at once without logging.
    /// A RetryableSqlException is retried only outside a transaction: failures on attempts 1 and 2
    /// lead to attempt 3, and a third failure is logged and rethrown. Any other exception is logged
    /// with the batch text and rethrown.
    /// </summary>
    private void ExecuteWithRetry(PreparedBatch pb)
    {
      int attempts = 1;
      
      while (true)
      {
        try { pb.Execute(_cn, Configuration.CommandTimeout); break; }
        catch (ElviRa.DataException) { throw; }
        catch (RetryableSqlException ex)
        {
          bool mustrethrow = InTransaction || attempts >= MaxAttempts;
          if (mustrethrow)
          {
            var logged = new ExecutionException(pb.ToString(), ex.InnerException);
            _logger.Log(logged);
            // What is thrown is the wrapped SqlException, not the retry wrapper, while the log
            // entry carries the batch text.
            throw ex.InnerException;
          }
          attempts++;
        }
        catch (Exception ex) { var logged = new ExecutionException(pb.ToString(), ex); _logger.Log(logged); throw; }
      }
    }

    public void ReadBlob(BlobInfo blobinfo, Stream destination)
    {
      try
      {
        EnsureOpenConnection();
        ExecuteQueuedSql();
        var blobreader = new BlobReader(blobinfo, destination, _options.Qualifier);
        blobreader.Execute(_cn);
      }
      finally
      {
        EnsureClosedConnection();
      }
    }

    public void WriteBlob(BlobInfo blobinfo, Stream source)
    {
      try
      {
        EnsureOpenConnection();
        ExecuteQueuedSql(); 
        var blobwriter = new BlobWriter(blobinfo, source, _options.Qualifier);
        blobwriter.Execute(_cn);
      }
      finally
      {
        EnsureClosedConnection();
      }
    }

    /// <summary>
    /// Collects connection settings and server and database details into one dictionary. Each
    /// server query swallows SqlException, so an unavailable source only leaves its own keys out;
    /// NULL values are also left out.
    /// </summary>
    public IDictionary<string, object> GetServerInfo()
    {
      try
      {
        EnsureOpenConnection();
        ExecuteQueuedSql();
        var info = new Dictionary<string, object>();

        info.Add("connection DataSource", _cn.DataSource);
        info.Add("connection Database", _cn.Database);
        info.Add("connection WorkstationId", _cn.WorkstationId);
        info.Add("connection string", _cn.ConnectionString);
        info.Add("connection timeout", _cn.ConnectionTimeout);

        // Each xp_msver row with a non-null Character_Value is stored under "msver " plus its
        // Name.
        try
        {
          string sql = "exec master..xp_msver";
          using (var select = new SqlCommand(sql, _cn))
          using (var reader = select.ExecuteReader(CommandBehavior.SingleResult))
          {
            int nameOrd = reader.GetOrdinal("Name"), valOrd = reader.GetOrdinal("Character_Value");
            while (reader.Read()) if (!reader.IsDBNull(valOrd)) info["msver " + reader.GetString(nameOrd)] = reader.GetString(valOrd);
          }
        }
        catch (SqlException) { } // ignore, azure

        // The bracketed column aliases become the dictionary keys, because GetSingleRowValues
        // stores each field under its column name.
        GetSingleRowValues(new[] { "[@@Version]=@@VERSION" }, info);
        GetServerProperties(info);
        GetDatabaseProperties(info);
        GetDatabaseFileSizes(info);
        GetMirroringProperties(info);

        return info;
      }
      finally
      {
        EnsureClosedConnection();
      }
    }

    private void GetServerProperties(IDictionary<string, object> info)
    {
      string[] names = new[]
      {
        "ProductVersion",
        "ProductLevel",
        "Edition",
        "Collation",
        "IsIntegratedSecurityOnly",
        "ServerName",
        "ComputerNamePhysicalNetBIOS",
        "EngineEdition",
        "InstanceName",
        "IsClustered",
        "IsFullTextInstalled",
        "IsSingleUser",
        "MachineName"
      };

      // Each property becomes one column, such as [Server Edition]=SERVERPROPERTY('Edition'), so
      // all of them are read in a single row.
      IEnumerable<string> selects = names.Select(property => string.Format("[Server {0}]=SERVERPROPERTY('{0}')", property));
      GetSingleRowValues(selects, info);
    }

    private void GetDatabaseProperties(IDictionary<string, object> info)
    {
      string[] names = new[]
      {
        "Collation",
        "ComparisonStyle",
        "IsAnsiNullDefault",
        "IsAnsiNullsEnabled",
        "IsAnsiPaddingEnabled",
        "IsAnsiWarningsEnabled",
        "IsArithmeticAbortEnabled",
        "IsAutoClose",
        "IsAutoCreateStatistics",
        "IsAutoShrink",
        "IsAutoUpdateStatistics",
        "IsCloseCursorsOnCommitEnabled",
        "IsFulltextEnabled",
        "IsInStandBy",
        "IsLocalCursorsDefault",
        "IsNullConcat",
        "IsNumericRoundAbortEnabled",
        "IsParameterizationForced",
        "IsRecursiveTriggersEnabled",
        "IsSyncWithBackup",
        "Recovery",
        "Status",
        "Updateability",
        "UserAccess"
      };

      // Single quotes are doubled so the database name can sit inside a SQL string literal.
      string database = (_cn.Database ?? string.Empty).Replace("'", "''");
      IEnumerable<string> selects = names.Select(property => string.Format("[Database {0}]=DATABASEPROPERTYEX ('{1}', '{0}')", property, database));
      GetSingleRowValues(selects, info);
    }

    private void GetDatabaseFileSizes(IDictionary<string, object> info)
    {
      // size counts 8 KB pages; multiplying by the decimal literal 8. and dividing by 1024 gives
      // MB, so 1280 pages gives 10.00. Type 0 rows are data files and type 1 rows are log files.
      var selects = new[]
      {
        "[File Size (MB) - Data] = cast(sum(case when type = 0 then size end) * 8. / 1024 as decimal(8,2))",
        "[File Size (MB) - Log] = cast(sum(case when type = 1 then size end) * 8. / 1024 as decimal(8,2))"
      };

      GetSingleRowValues(selects, "sys.database_files", info);
    }

    private void GetMirroringProperties(IDictionary<string, object> info)
    {
      var selects = new[]
      {
        "[Mirroring Safety] = mirroring_safety_level_desc",
        "[Mirroring Role] = mirroring_role_desc",
        "[Mirroring State] = mirroring_state_desc"
      };

      // A missing row or NULL columns add nothing, since GetSingleRowValues skips both.
      var from = string.Format("sys.database_mirroring where DB_NAME(database_id)='{0}'", (_cn.Database ?? string.Empty).Replace("'", "''"));
      GetSingleRowValues(selects, from, info);
    }

    private void GetSingleRowValues(IEnumerable<string> selects, IDictionary<string, object> info)
    {
      GetSingleRowValues(selects, null, info);
    }

    /// <summary>
    /// Joins the select expressions into one statement with an optional from clause, then copies
    /// each non-null field of the first row into info under its column name, overwriting any
    /// existing key. A SqlException ends the query quietly, so one unsupported property can cost
    /// the others in the same select.
    /// </summary>
    private void GetSingleRowValues(IEnumerable<string> selects, string from, IDictionary<string, object> info)
    {
      try
      {
        string sql = "select " + selects.Join(",");
        if (from != null) sql += " from " + from;

        using (var select = new SqlCommand(sql, _cn))
        using (var reader = select.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.SingleRow))
        {
          // If no row comes back, no values are stored.
          if (!reader.Read()) return;
          for (int f = 0; f < reader.FieldCount; f++)
            if (!reader.IsDBNull(f))
              info[reader.GetName(f)] = reader.GetValue(f);
        }
      }
      catch (SqlException) { } // ignore, azure
    }

    /// <summary>
    /// A negative timeout keeps SqlCommand's default. Queued SQL is prepended, and the text is
    /// split at GO lines so each batch is sent separately.
    /// </summary>
    public void Execute(string sql, int commandTimeout = -1)
    {
      try
      {
        EnsureOpenConnection();
        ExecuteSql(sql, commandTimeout);
      }
      finally
      {
        EnsureClosedConnection();
      }
    }
    
    private void ExecuteQueuedSql()
    {
      if (_queuedSql.Length > 0)
        ExecuteSql(null, -1);
    }

    /// <summary>
    /// The queue is emptied before anything runs, so if a batch fails the queued statements are not
    /// sent again later. With sql null, the concatenation yields the queued text alone.
    /// </summary>
    private void ExecuteSql(string sql, int commandTimeout)
    {
      sql = _queuedSql + sql; // queued, plus new sql
      _queuedSql.Length = 0;
      foreach(var batch in SplitSqlBatches(sql))
        _Execute(batch, commandTimeout);
    }

    /// <summary>
    /// Blank pieces, such as the one after a trailing GO, are skipped instead of being sent.
    /// </summary>
    private void _Execute(string sqlbatch, int commandTimeout)
    {
      string sql = sqlbatch.Trim();
      if (sql.Length == 0) return;
      
      using (var cmd = new SqlCommand(sql, _cn))
      {
        if(commandTimeout >= 0)
          cmd.CommandTimeout = commandTimeout;
        
        cmd.ExecuteNonQuery();
      }
    }

    [System.Diagnostics.Conditional("DEBUG")]
    private static void DebugSql(string sql)
    {
    }

    [System.Diagnostics.Conditional("DEBUG")]
    internal static void DebugSql(string sql, SqlParameterCollection parameters)
    {
    }

    [System.Diagnostics.Conditional("DEBUG")]
    private void CheckCaptiveDependency()
    {
      _captiveDependencyDetector.Detect();
    }

    /// <summary>
    /// Builds a runnable script for a command: one declare for all parameters with type and size, a
    /// select assigning the scalar inputs as literals, insert statements for table-valued rows, the
    /// command text, a select of the output parameters, and a closing GO.
    /// </summary>
    internal static string _DebugSql(string sql, SqlParameterCollection parameters)
    {
      var pdecls = new StringBuilder();
      var pclause = new StringBuilder();
      var pinsert = new StringBuilder();
      var poutput = new StringBuilder();
      
      bool afterFirst = false;
      bool firstInput = false;
      bool firstOutput = false;

      foreach(SqlParameter p in parameters)
      {
        if(afterFirst)
          pdecls.Append(", ");
        else
        {
          pdecls.Append("\n/*parameters*/ declare ");
          afterFirst = true;
        }

        pdecls.Append(p.ParameterName).Append(" ");
        if (String.IsNullOrEmpty(p.TypeName))
          pdecls.Append(p.SqlDbType.ToString().ToLowerInvariant());
        else
          pdecls.Append(p.TypeName);

        int size = SqlTypeMeta.ActualSize(p);
        if(size > 0)
          pdecls.Append("(").Append(SqlTypeMeta.FormatParameterSize(size)).Append(")");
        
        // Direction is tested bitwise: InputOutput counts as both input and output, and
        // ReturnValue, which shares the Output bit, is listed among the outputs.
        if((p.Direction & ParameterDirection.Input) != 0)
        {
          if (p.Value is IEnumerable<SqlDataRecord>)
          {
            int rowsInBatch = 0;
            foreach (SqlDataRecord row in ((IEnumerable<SqlDataRecord>)p.Value))
            {
              // A new insert starts every 1000 rows. The counter reaches 1000 on the thousandth
              // row and resets, so row 1001 opens another insert, which matches the row limit of a
              // VALUES list.
              if (rowsInBatch++ == 0) pinsert.Append("\ninsert ").Append(p.ParameterName).Append(" values");
              else pinsert.Append(",");
              if (rowsInBatch == 1000) rowsInBatch = 0;
              pinsert.Append("(");
              // Despite its name, firstField becomes true after the first field and means a comma
              // is needed before the next one.
              var firstField = false;
              for (var field = 0; field < row.FieldCount; field++)
              {
                if (firstField)
                  pinsert.Append(",");
                else
                  firstField = true;
                var value = row.GetValue(field);
                var dbType = row.GetSqlMetaData(field).DbType;
                pinsert.Append(SqlTypeMeta.FormatLiteral(dbType, value));
              }
              pinsert.Append(")");
            }
          }
          else
          {
            if (firstInput)
              pclause.Append(", ");
            else
            {
              pclause.Append("\n/*input*/ select ");
              firstInput = true;
            }
            pclause.Append(p.ParameterName);
            pclause.Append("=");
            pclause.Append(SqlTypeMeta.FormatLiteral(p.DbType, p.Value));
          }
        }
        if((p.Direction & ParameterDirection.Output) != 0)
        {
          if(firstOutput)
            poutput.Append(", ");
          else
          {
            poutput.Append("\n/*output*/ select ");
            firstOutput = true;
          }
          poutput.Append(p.ParameterName);
        }
      }

      return pdecls + pclause.ToString() + pinsert + sql + poutput + "\nGO\n";
    }

    /// <summary>
    /// Flushes queued SQL, runs the embedded GetObjectNames.sql query, and returns the first two
    /// columns of each row as a type and name pair.
    /// </summary>
    internal IEnumerable<Descriptor> GetObjectNames()
    {
      var result = new List<Descriptor>();

      string sql = ResourceLoader.LoadClassString("Support.GetObjectNames.sql", typeof(DataStore));

      try
      {
        EnsureOpenConnection();
        ExecuteQueuedSql();
        using (var select = new SqlCommand(sql, _cn))
        using (IDataReader rdr = select.ExecuteReader())
        {
          while (rdr.Read()) result.Add(new Descriptor((string)rdr[0], (string)rdr[1]));
          rdr.Close();
        }
      }
      finally
      {
        EnsureClosedConnection();
      }
      return result;
    }

    /// <summary>
    /// Only parameters with the Input bit (Input and InputOutput) are included, keyed
    /// "db.query.parameter." plus the parameter name, with values summarized by Represent.
    /// </summary>
    public static IEnumerable<KeyValuePair<string, object>> SqlParametersToContext(SqlParameterCollection parameters)
    {
      return (from SqlParameter p in parameters
              where (p.Direction & ParameterDirection.Input) == ParameterDirection.Input
              select new KeyValuePair<string, object>("db.query.parameter." + p.ParameterName, Represent(p)));
    }

    /// <summary>
    /// Summarizes large or text values instead of copying them. Table-valued parameters become
    /// "TypeName (rows)", byte arrays "byte[length]", the DB null marker "NULL", and Unicode
    /// strings their type and length, so an NVarChar of 12 characters gives "NVarChar (12)". Other
    /// values, including non-Unicode strings, are returned as they are.
    /// </summary>
    private static object Represent(SqlParameter parameter)
    {
      var valueAsRecords = parameter.Value as IEnumerable<SqlDataRecord>;
      if (valueAsRecords != null)
        return string.Format("{0} ({1})", parameter.TypeName, valueAsRecords.Count());

      var valueAsBytes = parameter.Value as byte[];
      if (valueAsBytes != null)
        return string.Format("byte[{0}]", valueAsBytes.Length);

      if (parameter.Value == ElviRa.DB.Null)
        return "NULL";

      var valueAsString = parameter.Value as string;
      if (valueAsString != null)
      {
        if (parameter.SqlDbType == SqlDbType.NText || parameter.SqlDbType == SqlDbType.NVarChar ||
            parameter.SqlDbType == SqlDbType.NChar)
        {
          return string.Format("{0} ({1})", parameter.SqlDbType, valueAsString.Length);
        }
      }

      return parameter.Value;
    }
  }

  /// <summary>
  /// Type and name of a database object; equality and hashing use both values.
  /// </summary>
  public sealed class Descriptor
  {
    public Descriptor(string type, string name)
    {
      Type = type;
      Name = name;
    }

    public string Type { get; }
    public string Name { get; }

    public override bool Equals(object obj)
    {
      var other = obj as Descriptor;
      return other != null && Type == other.Type && Name == other.Name;
    }

    public override int GetHashCode()
    {
      return HashCode.Hash(Type, Name);
    }
  }

  /// <summary>
  /// Creates stores that share one normalized connection string and logger. Each store gets a
  /// detector from the optional factory function, or the no-op default when the function is absent.
  /// </summary>
  public class DataStoreFactory : ILocatorFor<IDataStore>
  {
    private readonly string _connectionString;
		private readonly IExceptionLogger _logger;
	  private readonly Func<ICaptiveDependencyDetector> _getCaptiveDependencyDetector;

		public DataStoreFactory(string connectionString,
			IExceptionLogger logger,
			Func<ICaptiveDependencyDetector> getCaptiveDependencyDetector = null)
    {
      _connectionString = Fix(connectionString);
	    _logger= logger;
	    _getCaptiveDependencyDetector = getCaptiveDependencyDetector;
    }

		/// <summary>
		/// SqlConnectionStringBuilder rewrites the string in its own form, and Encrypt is set to
		/// false only when the input did not specify it, so an explicit Encrypt setting is kept.
		/// </summary>
		private static string Fix(string connectionString)
    {
      var builder = new SqlConnectionStringBuilder(connectionString);
      DefaultEncryptFalse(builder);
      return builder.ConnectionString;
    }

    private static void DefaultEncryptFalse(SqlConnectionStringBuilder builder)
    {
      if (!builder.ShouldSerialize("Encrypt"))
        builder.Encrypt = false;
    }

    /// <summary>
    /// Each call returns a new store with its own connection, queue and transaction depth.
    /// </summary>
    public DataStore Create()
    {
      return new DataStore(_connectionString, _logger, _getCaptiveDependencyDetector?.Invoke());
    }

		IDataStore ILocatorFor<IDataStore>.Resolve()
    {
      return Create();
    }
  }
}
