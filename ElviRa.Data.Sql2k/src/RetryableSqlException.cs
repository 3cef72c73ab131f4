using System.Data.SqlClient;
using ElviRa.Data;

namespace ElviRa.Data.Sql2k
{
  // not DataException - this gets retried, and is not an API error
  internal class  RetryableSqlException : V1Exception
  {
    /// <summary>
    /// The SqlException is kept as the inner exception because ExecuteWithRetry throws it instead
    /// of this wrapper.
    /// </summary>
    public RetryableSqlException(string message, SqlException inner) : base(message, inner) { }
  }
}
