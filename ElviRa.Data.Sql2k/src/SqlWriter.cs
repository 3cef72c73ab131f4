/*
 * Accumulates T-SQL text in a StringBuilder through chained calls that each return the same
 * writer, and ToString gives the result. New writers come from the static Create delegate, which
 * starts as the non-indenting variant; UseDebug switches it process-wide.
 */
using System;
using System.Data;
using System.Text;

namespace ElviRa.Data.Sql2k
{
	internal abstract class SqlWriter
	{
		private readonly StringBuilder _sql = new StringBuilder(2048);

		#region Factory-related code and property

		/// <summary>A factory delegate.</summary>
		static public Func<SqlWriter> Create
		{
			get;
			private set;
		}

		static private SqlWriter CreateDebug()
		{
			return new IndentingSqlWriter();
		}

		static private SqlWriter CreateRelease()
		{
			return new NonIndentingSqlWriter();
		}

		/// <summary>
		/// Affects only writers created after the call.
		/// </summary>
		static public void UseDebug()
		{
			Create = CreateDebug;
		}

		static SqlWriter()
		{
			Create = CreateRelease;
		}
		#endregion

		public override string ToString()
		{
			return _sql.ToString();
		}

		public virtual SqlWriter Write(string s)
		{
			_sql.Append(s);
			return this;
		}

		/// <summary>
		/// Appends directly, bypassing the virtual Write, as do the helpers below, so text written
		/// this way is never indented.
		/// </summary>
		public SqlWriter WriteUnicodeString(string value)
		{
			_sql.Append(SqlTypeMeta.FormatUnicodeString(value));
			return this;
		}

		public SqlWriter WriteInteger(int value)
		{
			_sql.Append(SqlTypeMeta.FormatInteger(value));
			return this;
		}

		public SqlWriter WriteDataType(DbType type)
		{
			_sql.Append(SqlTypeMeta.TypeName(type));
			return this;
		}

		public abstract SqlWriter Indent();
		public abstract SqlWriter Outdent();

		private sealed class NonIndentingSqlWriter : SqlWriter
		{
			public override SqlWriter Indent() { return this;}
			public override SqlWriter Outdent() { return this; }
		}
		private sealed class IndentingSqlWriter : SqlWriter
		{
			private int _indentlevel;

			/// <summary>
			/// Each newline gets one tab per open Indent.
			/// </summary>
			public override SqlWriter Write(string s)
			{
				s = s.Replace("\n", "\n" + new string('\t', _indentlevel));
				return base.Write(s);
			}

			public override SqlWriter Indent() { ++_indentlevel; return this; }
			/// <summary>
			/// Calls must pair with Indent, because a negative level makes new string throw
			/// ArgumentOutOfRangeException on the next Write.
			/// </summary>
			public override SqlWriter Outdent() { --_indentlevel; return this; }
		}
	}
}
