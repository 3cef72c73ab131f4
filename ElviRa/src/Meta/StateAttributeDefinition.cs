/*
 * Builds predicates for the read-only State attribute, which has no standard rules and accepts
 * only equality-style operators. Each comparison is passed to AssetStatePredicateBuilder. That
 * builder maps an AssetState to a range over the stored byte, treating the codes as ordered
 * Future, Active, Closed, Dead, Deleted. Other enums, raw bytes and DBNull compare directly. List
 * values combine their per-item predicates with OR for equality and AND for inequality. An empty
 * list falls back to a constant false or true.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal class StateAttributeDefinition : SimpleAttributeDefinition
    {
        public StateAttributeDefinition(string name, AssetType assettype, string attributecolumn, bool isbasic) :
            base(name, assettype, AttributeType.State, false, true, null, null, null, null, attributecolumn, isbasic)
        {
        }

        public StateAttributeDefinition(AssetType assettype, StateAttributeDefinition basedef) :
            base(assettype, basedef)
        {
        }

        public override void SetStandardRules()
        {
            //Nothing. State never has rules.
        }

        /// <summary>
        /// Any other operator is rejected here; polarity alone selects between equal and not equal.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join)
        {
            InequalityAndLikeNotSupported(op);
            var myfield = GetField(join);
            return AssetStatePredicateBuilder.BuildPredicate(myfield, polarity, value);
        }

        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            InequalityAndLikeNotSupported(op);
            var myfield = GetField(select, table, map, generate, momentslice);
            return AssetStatePredicateBuilder.BuildPredicate(myfield, polarity, value);
        }
    }

    internal class AssetStatePredicateBuilder
    {
        public static Predicate BuildPredicate(Expression field, bool polarity, object value)
        {
            // The list test comes first, so a collection is expanded item by item rather than
            // handled as a single value.
            if (value.IsList())
            {
                var values = (IEnumerable)value;
                return polarity ? StateEquals(values, field) : StateNotEquals(values, field);
            }

            return polarity ? StateEquals(value, field) : StateNotEquals(value, field);
        }

        /// <summary>
        /// Each named state matches a range rather than a single code. For example, Closed becomes
        /// field &gt;= Closed AND field &lt; Dead, so any code in that span counts as Closed.
        /// Future is everything below Active, and Deleted is matched exactly.
        /// </summary>
        private static Predicate StateEquals(object value, Expression field)
        {
            if (value is AssetState)
            {
                switch ((AssetState)value)
                {
                    case AssetState.Future:
                        return Predicate.LessThan(field, (Expression)(byte)AssetState.Active);
                    case AssetState.Active:
                        return Predicate.And(Predicate.GreaterOrEqual(field, (Expression)(byte)AssetState.Active), Predicate.LessThan(field, (Expression)(byte)AssetState.Closed));
                    case AssetState.Closed:
                        return Predicate.And(Predicate.GreaterOrEqual(field, (Expression)(byte)AssetState.Closed), Predicate.LessThan(field, (Expression)(byte)AssetState.Dead));
                    case AssetState.Dead:
                        return Predicate.And(Predicate.GreaterOrEqual(field, (Expression)(byte)AssetState.Dead), Predicate.LessThan(field, (Expression)(byte)AssetState.Deleted));
                    case AssetState.Deleted:
                        return Predicate.Equal(field, (Expression)(byte)AssetState.Deleted);
                    default:
                        // An AssetState value outside the named cases is compared exactly.
                        return Predicate.Equal(field, (Expression)(byte)(AssetState)value);
                }
            }
            // Other enum types and raw bytes are compared as exact byte values.
            if (value is System.Enum)
            {
                return Predicate.Equal(field, (Expression)(byte)value);
            }
            if (value is byte)
            {
                return Predicate.Equal(field, (Expression)(byte)value);
            }
            // DBNull matches rows where the state column is null.
            if (value == System.DBNull.Value)
            {
                return Predicate.IsNull(field);
            }
            // Any other type is rejected.
            throw new System.ArgumentTypeException(value);
        }

        /// <summary>
        /// Items are ORed together; an empty list yields False, so an empty set of states matches
        /// no rows.
        /// </summary>
        private static Predicate StateEquals(System.Collections.IEnumerable values, Expression field)
        {
            var logic = Predicate.Or();
            foreach (var value in values)
            {
                logic.Terms.Add(StateEquals(value, field));
            }
            if (logic.Terms.Count > 0)
            {
                return logic;
            }
            return Predicate.False();
        }

        /// <summary>
        /// Future and Active produce the exact complement of their equality ranges. For example,
        /// Active becomes field &lt; Active OR field &gt;= Closed.
        /// </summary>
        private static Predicate StateNotEquals(object value, Expression field)
        {
            if (value is AssetState)
            {
                switch ((AssetState)value)
                {
                    case AssetState.Future:
                        return Predicate.GreaterOrEqual(field, (Expression)(byte)AssetState.Active);
                    case AssetState.Active:
                        return Predicate.Or(Predicate.LessThan(field, (Expression)(byte)AssetState.Active), Predicate.GreaterOrEqual(field, (Expression)(byte)AssetState.Closed));
                    case AssetState.Closed:
                        return Predicate.LessThan(field, (Expression)(byte)AssetState.Closed);
                    case AssetState.Dead:
                        return Predicate.LessThan(field, (Expression)(byte)AssetState.Dead);
                    case AssetState.Deleted:
                        return Predicate.LessThan(field, (Expression)(byte)AssetState.Deleted);
                    default:
                        return Predicate.NotEqual(field, (Expression)(byte)(AssetState)value);
                }
            }
            // Other enums and raw bytes use a plain not-equal on the byte value; DBNull becomes IS
            // NOT NULL.
            if (value is System.Enum)
            {
                return Predicate.NotEqual(field, (Expression)(byte)value);
            }
            if (value is byte)
            {
                return Predicate.NotEqual(field, (Expression)(byte)value);
            }
            if (value == System.DBNull.Value)
            {
                return Predicate.IsNotNull(field);
            }
            throw new System.ArgumentTypeException(value);
        }

        /// <summary>
        /// Items are ANDed so that a row must differ from every listed state. An empty list yields
        /// True, so excluding nothing matches all rows.
        /// </summary>
        private static Predicate StateNotEquals(System.Collections.IEnumerable values, Expression field)
        {
            var logic = Predicate.And();
            foreach (var value in values)
            {
                logic.Terms.Add(StateNotEquals(value, field));
            }
            if (logic.Terms.Count > 0)
            {
                return logic;
            }
            return Predicate.True();
        }
    }
}
