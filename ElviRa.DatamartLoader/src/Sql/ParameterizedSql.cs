/*
 * Builds SQL text together with its parameters. Question marks in the text are swapped, in order,
 * for generated names bound to the supplied values, and two instances can be joined with + into
 * one batch. Parameters are stored as name/value pairs and turned into fresh SqlParameter objects
 * on each read. ToString renders the batch as T-SQL with declare lines in front.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Sql {
	/// <summary>
	/// Encapsulates a common idiom for creating parameterized queries.
	/// </summary>
	public class ParameterizedSql {
		private static readonly NameGenerator _nameGenerator = new NameGenerator("0123456789", "@auto");

		/// <summary>
		/// Matches a single ? (a placeholder) or ?? (an escaped literal question mark).
		/// </summary>
		private static readonly Regex _regex = new Regex(@"\?{1,2}", RegexOptions.Compiled);

		private class Parameter {
			private readonly string _name;
			private readonly object _value;

			public Parameter(string name, object value) {
				_name = name;
				_value = value;
			}

			public SqlParameter ToSqlParameter() {
				// A null value is sent as DBNull.Value, which ADO.NET needs in order to pass SQL
				// NULL.
				return new SqlParameter(_name, _value ?? DBNull.Value);
			}
		}

		public readonly string Code;
		
		public IEnumerable<SqlParameter> Parameters {
			get {
				// New SqlParameter objects are made on each enumeration because a SqlParameter can
				// belong to only one command's collection.
				return _parameters.Select(p => p.ToSqlParameter());
			}
		}

		private readonly List<Parameter> _parameters = new List<Parameter>();

		public ParameterizedSql(string code) {
			Code = code;
		}

		public ParameterizedSql() : this("") {
		}

		public ParameterizedSql(string code, params object[] args) : this(code, (IEnumerable) args) {}

		public ParameterizedSql(string code, IEnumerable args) {
			var builder = new StringBuilder(code.Length + 100);

			var pos = 0;
			var argsEnumerator = args.GetEnumerator();
			var more = argsEnumerator.MoveNext();

			for (var match = _regex.Match(code); match.Success; match=match.NextMatch()) {
				builder.Append(code, pos, match.Index - pos);
				pos = match.Index + match.Length;
				// Example: "a=? and b=?? and c=?" with the single argument 5 gives "a=@autoN and
				// b=? and c=?". The first ? binds 5, ?? collapses to ?, and the last ? stays
				// literal because the arguments ran out; surplus arguments are ignored.
				if (match.ToString()=="?" && more) {
					var name = _nameGenerator.Next();
					builder.Append(name);
					_parameters.Add(new Parameter(name, argsEnumerator.Current));
					more = argsEnumerator.MoveNext();
				} else {
					builder.Append("?");
				}
			}
			builder.Append(code, pos, code.Length - pos);
			Code = builder.ToString();
		}

		private ParameterizedSql(ParameterizedSql a, ParameterizedSql b) {
			Code = a.Code + "\n" + b.Code;
			_parameters.AddRange(a._parameters);
			_parameters.AddRange(b._parameters);
		}

		public static ParameterizedSql operator+(ParameterizedSql a, ParameterizedSql b) {
			// If either side is null the other is returned, so null acts as an empty query; null +
			// null is null.
			if (a == null || b == null) return a ?? b;
			return new ParameterizedSql(a, b);
		}

		/// <summary>
		/// Convert a regular SQL string into a parameterized query.
		/// </summary>
		public static implicit operator ParameterizedSql(string code) {
			// No placeholder scan happens here, so ? and ?? pass through verbatim.
			return new ParameterizedSql(code);
		}

		/// <summary>
		/// Create a full T-SQL code with parameters expanded as a declaration. Parameter names are not replaced, so they must be declared as is.
		/// </summary>
		public override string ToString() {
			return SqlDeclaration(Parameters) + Code;
		}

		private string SqlDeclaration(IEnumerable<SqlParameter> parameters) {
			return parameters.Any()
				? "declare " + Parameters.Select(SqlDeclaration).Join("\t,\n") + "\n"
				: "";
		}

		private string SqlDeclaration(SqlParameter p) {
			return p.ParameterName + " " + p.SqlDbType.ToString().ToLower() + "=" + SqlLiteral(p.Value, p.SqlDbType);
		}

		private string SqlLiteral(object value, SqlDbType sqlType) {
			return value == null || value is DBNull ? "NULL"
				: value is string ? (SqlIsUnicode(sqlType) ? "N" : "") + "'" + ((string)value).Replace("'", "''") + "'"
				: value.ToString();
		}

		private bool SqlIsUnicode(SqlDbType type) {
			return type == SqlDbType.NVarChar || type == SqlDbType.NText || type == SqlDbType.NChar;
		}
	}
}
