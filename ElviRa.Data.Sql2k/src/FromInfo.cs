/*
 * Root field context for a query's FROM list. It creates the Hashtable that every nested context
 * shares, promotes to inner the joins of tables the WHERE clause positively filters, then builds
 * one BaseTableInfo per term. Translate routes a field to the base table owning its alias, else to
 * the fallback, else leaves it as it stands.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ElviRa.Relational;
using ElviRa.Utility.Extensions;

namespace ElviRa.Data.Sql2k
{
	internal class FromInfo : BaseFieldContext, IFieldContext {
		public readonly List<BaseTableInfo> BaseTables = new List<BaseTableInfo>();
		private readonly IFieldContext _fallbackcontext;

		[DebuggerStepThrough]
		public FromInfo(FromClauseCollection fromterms, IFieldContext fallbackcontext, Predicate whereClause)
			: base(new Hashtable()) {
			_fallbackcontext = fallbackcontext;

			// Runs before the base tables are built, because they group joins by each join's type
			// as it stands when they are constructed.
			OptimizeInnerJoins(whereClause);
			foreach (FromClause table in fromterms) {
				BaseTableInfo bti = new BaseTableInfo(table, _map, fallbackcontext);
				BaseTables.Add(bti);
				SaveHandlingContexts(bti);
			}
		}

		private void OptimizeInnerJoins(Predicate whereClause) {
			whereClause.PositivelyFilteredTables()
				.ForEach(table => table.PromoteToInner(null));
		}

		#region IFieldContext Members

		public FieldInfo Translate(FromClause.Field field) {
			FieldInfo xlat = LookupTranslation(field);
			if (xlat == null) {
				IFieldContext innercontext = LookupHandlingContext(Utility.EffectiveAlias(field.From));
				if (innercontext != null) {
					xlat = innercontext.Enlist(field);
				}
				else if (_fallbackcontext != null) {
					xlat = _fallbackcontext.Translate(field);
				}
				else {
					xlat = new FieldInfo(field);
				}
				SaveTranslation(field, xlat);
			}
			return xlat;
		}

		public FieldInfo Enlist(FromClause.Field field) {
			return Translate(field);
		}

		/// <summary>
		/// Computed anew on each read from the base tables' aliases instead of being kept in a
		/// list.
		/// </summary>
		ICollection<string> IFieldContext.TableAliases {
			get { return BaseTables.SelectMany(bti => ((IFieldContext) bti).TableAliases).ToList(); }
		}
		#endregion
	}
}
