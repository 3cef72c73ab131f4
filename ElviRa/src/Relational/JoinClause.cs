/*
 * A join hanging off another FromClause, linked to its left side so root, effective join type and
 * promotion can be found by walking back.
 */
namespace ElviRa.Relational
{
    public class JoinClause : FromClause
    {
        private readonly FromClause _leftside;
        private JoinType _jointype;

        public readonly LogicPredicate OnClause;
        
        internal JoinClause(IStatementWithWhereClause parentstatement, FromClause leftside, JoinType jointype, Source source, string alias) :base(parentstatement, source, alias)
        {
            _leftside = leftside;
            _jointype = jointype;

            OnClause = Predicate.And();
        }

        public override FromClause Root { get { return _leftside.Root; } }

        public override FromClause LeftSide { get { return _leftside; } }

        /// <summary>
        /// A default join takes its left side's effective type, so a default join off a left join
        /// reports as left.
        /// </summary>
        public override JoinType JoinType { get { return _jointype == JoinType._default ? LeftSide.JoinType : _jointype; } }

        /// <summary>
        /// Pre-joins always go to the root clause's join list.
        /// </summary>
        public override JoinClause PreJoin(string tablename, string alias)
        {
            return Root.PreJoin(tablename, alias);
        }

        public override void PromoteToInner()
        {
            // Sets the inner bit while keeping the other bits, then marks the left side as having
            // inner joins.
            _jointype = (_jointype & ~JoinType._inner) | JoinType._inner;
            LeftSide.SetHasInnerTrue();
        }

        public void OnFieldsEqual(string columnname, string parentcolumnname)
        {
            OnFieldEqual(columnname, LeftSide[parentcolumnname]);
        }

        /// <summary>
        /// Conditions go to this join's ON clause instead of the statement's WHERE clause.
        /// </summary>
        public override void On(Predicate pred)
        {
            OnClause.Terms.Add(pred);
        }

        public new JoinClause SkipLocks()
        {
            base.SkipLocks();
            return this;
        }
    }
}
