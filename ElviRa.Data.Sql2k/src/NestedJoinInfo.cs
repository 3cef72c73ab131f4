/*
 * Groups a non-inner join with the inner joins chained beneath it into one unit under a derived
 * alias, reported as an inner join. Each join folded in becomes a SimpleJoinInfo, adds its ON
 * terms to one AND predicate and registers its aliases. Fields of those tables are reached through
 * Enlist, which exposes them under numbered aliases. TraverseLeftJoins, called by the owning
 * BaseTableInfo after construction, sends the non-inner joins below back to it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ElviRa.Relational;

namespace ElviRa.Data.Sql2k
{
	internal class NestedJoinInfo : BaseFieldContext, IFieldContext, IJoinInfo, IJoinContainer {
		private readonly string _alias;
		public readonly IList<IJoinInfo> Joins = new List<IJoinInfo>();

		private readonly List<string> _tablealiases = new List<string>();
		private readonly ArrayList _enlistments = new ArrayList();
		private string _onclause;
		private readonly IFieldContext _fallbackcontext;
		/// <summary>
		/// Collects the ON terms of every join folded in, combined with AND.
		/// </summary>
		private readonly LogicPredicate _onpredicate = Predicate.And(null);

		[DebuggerStepThrough]
		public NestedJoinInfo(JoinClause join, IDictionary map, IFieldContext fallbackcontext)
			: base(map) {
			_fallbackcontext = fallbackcontext;
			_alias = Utility.DerivedAlias(join);
			ProcessJoin(join);
		}

		private void ProcessJoin(JoinClause join) {
			SimpleJoinInfo sji = new SimpleJoinInfo(join, _map);
			Joins.Add(sji);

			_onpredicate.Terms.AddRange(join.OnClause.Terms);
			_tablealiases.AddRange(sji.TableAliases);
			SaveHandlingContexts(sji);
			// Only inner joins directly below are folded in, recursively; non-inner ones are left
			// for TraverseLeftJoins.
			TraverseInnerJoins(join);
		}

		private void TraverseInnerJoins(JoinClause table) {
			foreach (JoinClause jc in table.Joins) {
				if (jc.JoinType.IsInner()) {
					ProcessJoin(jc);
				}
			}
		}

		/// <summary>
		/// Descends through the inner joins already folded in and passes each non-inner join found
		/// to the base table, where it may become a flat join or another nested group.
		/// </summary>
		internal void TraverseLeftJoins(JoinClause table, BaseTableInfo baseinfo) {
			foreach (JoinClause jc in table.Joins) {
				if (jc.JoinType.IsInner()) {
					TraverseLeftJoins(jc, baseinfo);
				}
				else {
					baseinfo.ProcessJoin(jc);
				}
			}
		}

		public string Alias {
			get { return _alias; }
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

		/// <summary>
		/// For a join aliased "c" under the default field alias, the first call records "__0" and
		/// returns a reference to column "__0" of "c$".
		/// </summary>
		FieldInfo IFieldContext.Enlist(FromClause.Field field) {
			FieldInfo field1 = Translate(field);
			string enlistedalias = Utility.FieldAlias(field) + "_" + _enlistments.Count;
			_enlistments.Add(new Enlistment(field1, enlistedalias));
			return new FieldInfo(Alias, enlistedalias);
		}

		public ICollection<string> TableAliases {
			get { return _tablealiases; }
		}

		public ICollection Enlistments {
			get { return _enlistments; }
		}

		#endregion

		#region IJoinInfo Members

		/// <summary>
		/// The group always reports inner, whatever type the join it was built from has.
		/// </summary>
		JoinType IJoinInfo.JoinType {
			get { return JoinType.InnerJoin; }
		}

		public Predicate OnPredicate {
			get { return _onpredicate; }
		}

		public string OnClause {
			get { return _onclause; }
			set { _onclause = value; }
		}

		#endregion

		#region IJoinContainer Members

		ICollection<IJoinInfo> IJoinContainer.Joins {
			get { return Joins; }
		}

		#endregion
	}
}
