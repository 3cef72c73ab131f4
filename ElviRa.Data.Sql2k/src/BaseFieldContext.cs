/*
 * Base for field contexts that keep both field translations and alias-to-context routing in one
 * dictionary shared by every context of a query. Keys pair the owning context with the field or
 * alias, so each context sees only its own entries.
 */
using System.Collections;
using System.Diagnostics;
using ElviRa.Relational;

namespace ElviRa.Data.Sql2k
{
	internal abstract class BaseFieldContext {
		protected readonly IDictionary _map;

		[DebuggerStepThrough]
		protected BaseFieldContext(IDictionary map) {
			_map = map;
		}

		protected FieldInfo LookupTranslation(FromClause.Field field) {
			return (FieldInfo)_map[MakeKey(field)];
		}

		protected void SaveTranslation(FromClause.Field field, FieldInfo xlat) {
			_map.Add(MakeKey(field), xlat);
		}

		/// <summary>
		/// Anonymous types compare by property values, so an equal key is rebuilt for each lookup,
		/// and the field and alias key shapes never collide; the save methods use Add, which throws
		/// if one context saves the same key twice.
		/// </summary>
		private object MakeKey(FromClause.Field field) {
			return new {cls = this, field = field};
		}

		protected IFieldContext LookupHandlingContext(string tablealias) {
			Debug.Assert(tablealias != null);
			return (IFieldContext)_map[MakeKey(tablealias)];
		}

		protected void SaveHandlingContexts(IFieldContext innercontext) {
			foreach (string tablealias in innercontext.TableAliases) {
				_map.Add(MakeKey(tablealias), innercontext);
			}
		}

		private object MakeKey(string tablealias) {
			return new {cls = this, tablealias = tablealias};
		}
	}
}
