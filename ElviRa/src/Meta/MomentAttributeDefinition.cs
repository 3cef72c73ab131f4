/*
 * Exposes an asset's audit-begin moment as an opaque attribute. Selecting, filtering and ordering
 * each call ApplyViewSecurity on the asset join first and then work on that join's AuditBegin
 * expression. The column passed to the constructor goes to the base only; the query methods shown
 * here don't read it.
 */
using ElviRa.Relational;

namespace ElviRa.Meta {
    internal class MomentAttributeDefinition : OpaqueAttributeDefinition {
        public MomentAttributeDefinition(string name, AssetType assettype, string column, bool isbasic) : base(name, assettype, column, isbasic) { }

        public MomentAttributeDefinition(AssetType assettype, MomentAttributeDefinition basedef) : base(assettype, basedef) { }

        #region Reading/Writing Queries

        /// <summary>
        /// Enlists the AuditBegin expression as a column on the join under this attribute's Token,
        /// then wraps it for the originating attribute.
        /// </summary>
        public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator) {
            join.ApplyViewSecurity();
            var expr = join.AuditBegin;
            var column = join.EnlistColumn(expr, Token);
            return new SimpleSelectedAttribute(originator, column);
        }

        #endregion

        #region Filtering

        /// <summary>
        /// A false polarity yields the complement rather than a NOT wrapper: Less with polarity
        /// false becomes GreaterOrEqual, because NOT (moment &lt; v) equals moment &gt;= v. An op
        /// other than Equal, Less or Greater matches no case and returns Predicate.False(), which
        /// matches nothing.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join) {
            join.ApplyViewSecurity();
            var expr = join.AuditBegin;
            Predicate ret = Predicate.False();
            // With a list value, Equal becomes IN or NOT IN, and Less and Greater pass the whole
            // list to the comparison builders. A scalar value is first turned into an expression
            // by Expression.Infer.
            if (value.IsList()) {
                var list = (System.Collections.IEnumerable)value;
                switch (op) {
                    case OpType.Equal:
                        ret = polarity ? Predicate.In(expr, list) : Predicate.NotIn(expr, list);
                        break;
                    case OpType.Less:
                        ret = polarity ? Predicate.LessThan(expr, list) : Predicate.GreaterOrEqual(expr, list);
                        break;
                    case OpType.Greater:
                        ret = polarity ? Predicate.GreaterThan(expr, list) : Predicate.LessOrEqual(expr, list);
                        break;
                }
            }
            else {
                var val = Expression.Infer(value);
                switch (op) {
                    case OpType.Equal:
                        ret = polarity ? Predicate.Equal(expr, val) : Predicate.NotEqual(expr, val);
                        break;
                    case OpType.Less:
                        ret = polarity ? Predicate.LessThan(expr, val) : Predicate.GreaterOrEqual(expr, val);
                        break;
                    case OpType.Greater:
                        ret = polarity ? Predicate.GreaterThan(expr, val) : Predicate.LessOrEqual(expr, val);
                        break;
                }
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// Ascending maps to Sort.Ascending; any other Order value sorts descending.
        /// </summary>
        public override void SetOrder(Order direction, AssetJoin join) {
            join.ApplyViewSecurity();
            var expr = join.AuditBegin;
            join.SelectStatement.OrderBy(expr, direction == Order.Ascending ? Sort.Ascending : Sort.Descending);
        }
    }
}
