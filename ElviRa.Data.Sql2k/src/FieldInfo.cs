/*
 * Holds a resolved column reference as table alias and column name; built from a field, it uses
 * the effective alias, bracketing unaliased table names.
 */
using System.Diagnostics;
using ElviRa.Relational;

namespace ElviRa.Data.Sql2k
{
	internal class FieldInfo {
		/// <summary> Table alias, possibly bracketed </summary>
		public string TableAlias { get; }
		public string ColumnName { get; }

		public FieldInfo(FromClause.Field field)
			: this(Utility.EffectiveAlias(field.From), field.ColumnName) {
		}

		[DebuggerStepThrough]
		public FieldInfo(string tableAlias, string columnName) {
			TableAlias = tableAlias;
			ColumnName = columnName;
		}
	}
}
