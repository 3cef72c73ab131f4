/*
 * Builds the field context for one FROM term. The term's source gets its own context, then every
 * join below it is walked and registered, either flat as a SimpleJoinInfo or, for a non-inner join
 * with inner joins beneath it, grouped in a NestedJoinInfo. Each context created is saved in the
 * shared map under each of its table aliases, and Translate uses those entries to route a field by
 * the alias of its table.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ElviRa.Relational;

namespace ElviRa.Data.Sql2k
{
	// contains information about a base table in a from clause, with optional joins
	// any non-inner joins on this base table are fully contained within this base table info
	internal class BaseTableInfo : BaseFieldContext, IFieldContext, IJoinContainer {
		public readonly FromClause Table;
		public readonly IList<IJoinInfo> Joins = new List<IJoinInfo>();
		public readonly IFieldContext TableContext;

		private readonly List<string> _tablealiases = new List<string>();
		private readonly IFieldContext _fallbackcontext;

		[DebuggerStepThrough]
		public BaseTableInfo(FromClause table, IDictionary map, IFieldContext fallbackcontext)
			: base(map) {
			_fallbackcontext = fallbackcontext;
			Table = table;
			// A select source with an empty column list gets a CorrelatedQueryContext that
			// collects the columns enlisted from it; any other source answers only for its
			// effective alias.
			if (Table.Source.SourceType == SourceType.SelectStatement && ((SimpleSelectStatement) Table.Source).SelectColumns.Count == 0) {
				SimpleSelectStatement sss = (SimpleSelectStatement) Table.Source;
				TableContext = new CorrelatedQueryContext(sss.FromClauses, Utility.EffectiveAlias(Table), _map);
			}
			else {
				TableContext = new NoopContext(Utility.EffectiveAlias(Table));
			}
			_tablealiases.AddRange(TableContext.TableAliases);
			SaveHandlingContexts(TableContext);
			TraverseJoins(table);
		}

		private void TraverseJoins(FromClause table) {
			foreach (JoinClause jc in table.Joins) {
				ProcessJoin(jc);
			}
		}

		internal void ProcessJoin(JoinClause join) {
			// Inner joins, and non-inner joins with no inner joins beneath, stay flat and their
			// children are walked recursively; a non-inner join with inner joins beneath goes into
			// a NestedJoinInfo instead.
			if (join.JoinType.IsInner() || !join.HasInnerJoins) {
				SimpleJoinInfo sji = new SimpleJoinInfo(join, _map);
				Joins.Add(sji);
				_tablealiases.AddRange(sji.TableAliases);
				SaveHandlingContexts(sji);
				TraverseJoins(join);
			}
			else {
				NestedJoinInfo nji = new NestedJoinInfo(join, _map, _fallbackcontext);
				Joins.Add(nji);
				_tablealiases.AddRange(nji.TableAliases);
				SaveHandlingContexts(nji);
				// Runs after the group is built and added, so non-inner joins found below it are
				// processed by this base table and land in Joins after the NestedJoinInfo.
				nji.TraverseLeftJoins(join, this);
			}
		}

		#region IFieldContext Members

		/// <summary>
		/// Tries the context that owns the field's alias, then the fallback, then the field as it
		/// stands; the result is cached, so a field routed to an enlisting context is enlisted only
		/// once for this context.
		/// </summary>
		FieldInfo IFieldContext.Translate(FromClause.Field field) {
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

		[DebuggerStepThrough]
		FieldInfo IFieldContext.Enlist(FromClause.Field field) {
			return ((IFieldContext) this).Translate(field);
		}

		ICollection<string> IFieldContext.TableAliases {
			get { return _tablealiases; }
		}

		#endregion

		#region IJoinContainer Members

		ICollection<IJoinInfo> IJoinContainer.Joins {
			get { return Joins; }
		}

		#endregion
	}
}
