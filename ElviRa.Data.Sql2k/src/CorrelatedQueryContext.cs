/*
 * Context for a select source with an empty column list: it builds a BaseTableInfo per inner FROM
 * term and routes fields by the inner aliases. Enlist translates a field inside the select,
 * records an Enlistment, and returns a reference to this context's alias and the new column name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ElviRa.Relational;

namespace ElviRa.Data.Sql2k
{
	internal class CorrelatedQueryContext : BaseFieldContext, IFieldContext {
		private readonly string _alias;
		public readonly IList<BaseTableInfo> BaseTables = new List<BaseTableInfo>();

		private readonly List<string> _tablealiases = new List<string>();
		private readonly ArrayList _enlistments = new ArrayList();

		[DebuggerStepThrough]
		public CorrelatedQueryContext(FromClauseCollection fromClauses, string alias, IDictionary map)
			: base(map) {
			_alias = alias;
			foreach (FromClause fc in fromClauses) {
				// No fallback is passed, so a field whose alias is not found inside the select
				// comes back unchanged.
				BaseTableInfo bti = new BaseTableInfo(fc, _map, null);
				BaseTables.Add(bti);
				_tablealiases.AddRange(((IFieldContext) bti).TableAliases);
				SaveHandlingContexts(bti);
			}

			// Only an empty alias gets here, as EffectiveAlias never returns null; the first inner
			// term supplies the derived alias, so at least one term is needed.
			if (string.IsNullOrEmpty(_alias)) {
				_alias = Utility.DerivedAlias(BaseTables[0].Table);
			}
		}

		public string Alias {
			get { return _alias; }
		}

		#region IFieldContext Members

		FieldInfo IFieldContext.Translate(FromClause.Field field) {
			FieldInfo xlat = LookupTranslation(field);
			if (xlat == null) {
				IFieldContext innercontext = LookupHandlingContext(Utility.EffectiveAlias(field.From));
				if (innercontext != null) {
					xlat = innercontext.Enlist(field);
				}
				else {
					xlat = new FieldInfo(field);
				}
				SaveTranslation(field, xlat);
			}
			return xlat;
		}

		/// <summary>
		/// With the default field alias "_", successive calls give "__0", then "__1"; the count
		/// keeps names unique even when the same field is enlisted again.
		/// </summary>
		FieldInfo IFieldContext.Enlist(FromClause.Field field) {
			FieldInfo xlat = ((IFieldContext) this).Translate(field);
			string enlistedalias = Utility.FieldAlias(field) + "_" + _enlistments.Count;
			_enlistments.Add(new Enlistment(xlat, enlistedalias));
			return new FieldInfo(Alias, enlistedalias);
		}

		public ICollection Enlistments {
			get { return _enlistments; }
		}

		ICollection<string> IFieldContext.TableAliases {
			get { return _tablealiases; }
		}

		#endregion
	}
}
