/*
 * Wraps a SQL Server connection string and hands out commands, readers, scalar and non-query
 * calls, and bulk copiers. Each call opens its own SqlConnection, so no state is shared between
 * calls, and every command runs with no timeout. The string and ParameterizedSql overloads all
 * lead into GetCommand or Query, which differ in how the connection gets closed.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace ElviRa.Morpheus.Sql
{
	public class Connection
	{
		private readonly string _connectionString;

		/// <summary>
		/// Builds a Windows integrated-security connection string for the given server and
		/// database.
		/// </summary>
		public Connection(string server, string database) :
			this(string.Format("Server={0};Database={1};Integrated Security=true", server, database)) { }

		public Connection(string connectionString)
		{
			_connectionString = connectionString;
		}

		public SqlConnection SqlConnection { get { return new SqlConnection(_connectionString); } }

		public Connection Clone()
		{
			return new Connection(_connectionString);
		}

		public Table Table(string tableName)
		{
			return new Table(tableName, this);
		}

		/// <summary>
		/// This is the basic sql call for non-parameterized sql.
		/// The caller is responsible for sql safety (eg. sanitizing inputs)
		/// </summary>
		public SqlCommand GetCommand(string sql)
		{
			var cn = SqlConnection;
			cn.Open();
			var cm = new SqlCommand(sql, cn) { CommandTimeout = 0 };
			// The connection is tied to the command's lifetime, so callers must dispose the
			// command or the connection stays open.
			cm.Disposed += (sender, e) => cn.Close();
			return cm;
		}

		// ParameterizedSql is auto-sanitized for you, using parameterized sql
		public SqlCommand GetCommand(ParameterizedSql sql)
		{
			var cm = GetCommand(sql.Code);
			foreach (var parameter in sql.Parameters)
				cm.Parameters.Add(parameter);
			return cm;
		}

		public IDataReader Query(string queryText)
		{
			return Query(new ParameterizedSql(queryText));
		}

		public IDataReader Query(string queryText, params object[] args)
		{
			return Query(new ParameterizedSql(queryText, args));
		}

		public IDataReader Query(ParameterizedSql sql)
		{
			var cn = SqlConnection;
			cn.Open();
			var cm = new SqlCommand(sql.Code, cn) {CommandTimeout = 0};
			using (cm)
			{
				foreach (var parameter in sql.Parameters) cm.Parameters.Add(parameter);
				// Disposing the command here does not close the connection;
				// CommandBehavior.CloseConnection closes it when the caller closes the returned
				// reader.
				return cm.ExecuteReader(CommandBehavior.SingleResult | CommandBehavior.CloseConnection);
			}
		}
	
		public int Execute(string sql)
		{
			return Execute(new ParameterizedSql(sql));
		}

		public int Execute(string sqlText, params object[] args)
		{
			return Execute(new ParameterizedSql(sqlText, args));
		}

		public int Execute(string sqlText, IEnumerable args)
		{
			return Execute(new ParameterizedSql(sqlText, args));
		}

		public int Execute(ParameterizedSql sql)
		{
			using (var command = GetCommand(sql))
			{
				return command.ExecuteNonQuery();
			}
		}

		public T GetValue<T>(string sql)
		{
			object result;
			using (var command = GetCommand(sql))
				result = command.ExecuteScalar();
			// A database NULL becomes default(T); any other value is cast directly, so T must
			// match the boxed type, e.g. int? for an int result.
			return (result != DBNull.Value) ? (T)result : default(T);
		}

		public T GetValue<T>(string sqlText, params object[] args)
		{
			object result;
			using (var command = GetCommand(new ParameterizedSql(sqlText, args)))
				result = command.ExecuteScalar();
			return (result != DBNull.Value) ? (T)result : default(T);
		}

		public SqlBulkCopy GetCopier()
		{
			// The copier opens its own connection from the string, takes a table lock, never times
			// out and commits rows in batches of 10000.
			return new SqlBulkCopy(_connectionString, SqlBulkCopyOptions.TableLock) { BulkCopyTimeout = 0, BatchSize = 10000 };
		}
	}
}
