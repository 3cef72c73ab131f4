/*
 * Wraps one join. A joined select with an empty column list gets a CorrelatedQueryContext over
 * that select's FROM clauses; any other source gets a NoopContext on the join's effective alias.
 * Aliases, translation and enlistment all pass through to that source context, while type and ON
 * predicate come from the join; OnClause holds text assigned from outside.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ElviRa.Relational;

namespace ElviRa.Data.Sql2k
{
	internal class SimpleJoinInfo : IJoinInfo, IFieldContext {
		public readonly IFieldContext SourceContext;
		private readonly JoinClause _join;
		private string _onclause;

		[DebuggerStepThrough]
		public SimpleJoinInfo(JoinClause join, IDictionary map) {
			_join = join;
			// The cast runs only after the SourceType check passes, as && short-circuits; the map
			// is passed on only to the subquery context, since this class stores nothing in it.
			if (join.Source.SourceType == SourceType.SelectStatement && ((SimpleSelectStatement) join.Source).SelectColumns.Count == 0) {
				SimpleSelectStatement sss = (SimpleSelectStatement) join.Source;
				SourceContext = new CorrelatedQueryContext(sss.FromClauses, Utility.EffectiveAlias(join), map);
			}
			else {
				SourceContext = new NoopContext(Utility.EffectiveAlias(join));
			}
		}

		public JoinClause Join {
			get { return _join; }
		}

		#region IJoinInfo Members

		public JoinType JoinType {
			get { return Join.JoinType; }
		}

		public Predicate OnPredicate {
			get { return Join.OnClause; }
		}

		public string OnClause {
			get { return _onclause; }
			set { _onclause = value; }
		}
		#endregion

		#region IFieldContext Members

		public ICollection<string> TableAliases {
			get { return SourceContext.TableAliases; }
		}

		public FieldInfo Translate(FromClause.Field field) {
			return SourceContext.Translate(field);
		}

		public FieldInfo Enlist(FromClause.Field field) {
			return SourceContext.Enlist(field);
		}

		#endregion
	}
}
