/*
 * Context for a plain source: it owns only the one alias given and translates every field to its
 * own alias and column, so enlisting adds nothing.
 */
using System.Collections.Generic;
using System.Diagnostics;
using ElviRa.Relational;

namespace ElviRa.Data.Sql2k
{
	internal class NoopContext : IFieldContext {
		private readonly string[] _aliases;

		[DebuggerStepThrough]
		public NoopContext(string alias) {
			_aliases = new[] { alias };
		}

		#region IFieldContext Members

		public FieldInfo Translate(FromClause.Field field) {
			return new FieldInfo(field);
		}

		public FieldInfo Enlist(FromClause.Field field) {
			return Translate(field);
		}

		public ICollection<string> TableAliases {
			get { return _aliases; }
		}

		#endregion
	}
}
