/*
 * Alias helpers: EffectiveAlias uses a table's alias or its bracketed name, DerivedAlias appends
 * "$" to form a separate alias, and FieldAlias is a switchable naming policy.
 */
using System;
using System.Text.RegularExpressions;
using ElviRa.Relational;

namespace ElviRa.Data.Sql2k
{
	internal class Utility {
		private static readonly Regex _rxNotLetter = new Regex(@"[^\p{Lu}\p{Ll}_]", RegexOptions.Compiled);

		public static string EffectiveAlias(FromClause table) {
			return table.Alias ?? "[" + table.TableName + "]";
		}

		public static string DerivedAlias(FromClause table) {
			// For alias "o" this gives "o$"; for unaliased table Orders it gives "[Orders$]".
			return table.Alias != null ? (table.Alias + "$") : ("[" + table.TableName + "$]");
		}

		/// <summary>
		/// Strips everything but letters and underscores, digits included; "[Orders]_Id" becomes
		/// "Orders_Id", and a name left empty becomes "_".
		/// </summary>
		private static string CleanseName(string name) {
			if (name != null) {
				name = _rxNotLetter.Replace(name, String.Empty);
			}

			if (String.IsNullOrEmpty(name)) {
				return "_";
			}

			return name;
		}

		#region Field alias naming policies
		public static string DebugFieldAlias(FromClause.Field field) {
			return CleanseName(EffectiveAlias(field.From) + "_" + field.ColumnName);
		}

		public static string ReleaseFieldAlias(FromClause.Field field) {
			return "_";
		}

		/// <summary>
		/// Every field alias is "_" by default; UseDebug switches all later calls to readable
		/// names.
		/// </summary>
		static Utility() {
			FieldAlias = ReleaseFieldAlias;
		}

		public static void UseDebug() {
			FieldAlias = DebugFieldAlias;
		}

		public static Func<FromClause.Field, string> FieldAlias { get; private set; }
		#endregion
	}
}
