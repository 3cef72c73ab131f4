/*
 * Each class here describes one aggregate for the metamodel: its name, the attribute type it
 * reads, the type it yields, and how it builds the relational expression. Aggregate turns the
 * inner expression into the grouped SQL-style expression, while Normalize wraps a possibly null
 * result with the value that stands for "nothing aggregated". The Boolean aggregates cast each
 * value to Int32 and compare sums to row counts. CreateAttributeDefinition pairs a left-hand
 * attribute with the operation in an AggregatedAttributeDefinition, so each operation instance
 * also serves as the aggregated attribute's behaviour.
 */
using System;
using ElviRa.Relational;
using Relational = ElviRa.Relational;

namespace ElviRa.Meta
{
    #region Setters
    /// <summary>
    /// Adds numeric values; Normalize leaves the result untouched, so a sum over no rows can stay
    /// null rather than becoming zero.
    /// </summary>
    internal class SumAggregationOperation : IAggregateOperation
    {
        #region IAggregateOperation Members

        string IAggregateOperation.Name { get { return "@Sum"; } }

        AttributeType IAggregateOperation.ResultType { get { return AttributeType.Numeric; } }

        /// <summary>
        /// Sum reads numeric attributes, whereas the count-style operations below read a Relation.
        /// </summary>
        AttributeType IAggregateOperation.AggregatedType { get { return AttributeType.Numeric; } }


        public Relational.Expression Aggregate(Relational.Expression inner)
        {
            return Relational.Expression.Sum(inner);
        }

        public Relational.Expression Normalize(Relational.Expression inner)
        {
            return inner;
        }

        /// <summary>
        /// False here; AnyAggregationOperation is the only class in this file that returns true.
        /// </summary>
        public bool SupportsSingleValue { get { return false; } }

        public AttributeDefinition CreateAttributeDefinition(AttributeDefinition lhs)
        {
            return new AggregatedAttributeDefinition(lhs, this);
        }
        #endregion
    }


    /// <summary>
    /// Counts related rows, turning a Relation into a number.
    /// </summary>
    internal class CountAggregationOperation : IAggregateOperation
    {
        #region IAggregateOperation Members

        string IAggregateOperation.Name { get { return "@Count"; } }

        AttributeType IAggregateOperation.ResultType { get { return AttributeType.Numeric; } }

        AttributeType IAggregateOperation.AggregatedType { get { return AttributeType.Relation; } }

        public Relational.Expression Aggregate(Relational.Expression inner)
        {
            return Relational.Expression.Count(inner);
        }

        public Relational.Expression Normalize(Relational.Expression inner)
        {
            // A null count becomes zero, so an asset with no related rows reads as 0 instead of
            // null.
            return Relational.Expression.IfNull(inner, Relational.Expression.Zero());
        }

        public bool SupportsSingleValue { get { return false; } }

        public AttributeDefinition CreateAttributeDefinition(AttributeDefinition lhs)
        {
            return new AggregatedAttributeDefinition(lhs, this);
        }

        #endregion
    }

    /// <summary>
    /// Answers whether at least one related row exists.
    /// </summary>
    internal class AnyAggregationOperation : IAggregateOperation
    {
        #region IAggregateOperation Members

        string IAggregateOperation.Name { get { return "@Any"; } }

        AttributeType IAggregateOperation.ResultType { get { return AttributeType.Boolean; } }

        AttributeType IAggregateOperation.AggregatedType { get { return AttributeType.Relation; } }

        public Relational.Expression Aggregate(Relational.Expression inner)
        {
            // Built as Count(inner) > 0, so three related rows give true and none gives false.
            return Relational.Expression.Count(inner).IsGreaterThan(Relational.Expression.Zero());
        }

        public Relational.Expression Normalize(Relational.Expression inner)
        {
            // A null result is treated as the literal False predicate, matching the "no rows"
            // case.
            return Relational.Expression.IfNull(inner, Relational.Predicate.False());
        }

        public bool SupportsSingleValue { get { return true; } }

        public AttributeDefinition CreateAttributeDefinition(AttributeDefinition lhs)
        {
            return new AggregatedAttributeDefinition(lhs, this);
        }
        #endregion
    }

    /// <summary>
    /// Like the count operation, but duplicates in the relation are removed before counting.
    /// </summary>
    internal class DistinctCountAggregationOperation : IAggregateOperation
    {
        #region IAggregateOperation Members

        string IAggregateOperation.Name { get { return "@DistinctCount"; } }

        AttributeType IAggregateOperation.ResultType { get { return AttributeType.Numeric; } }

        AttributeType IAggregateOperation.AggregatedType { get { return AttributeType.Relation; } }

        public Relational.Expression Aggregate(Relational.Expression inner)
        {
            // Distinct is applied inside Count, so two links to the same asset count once.
            return Relational.Expression.Count(Relational.Expression.Distinct(inner));
        }

        public Relational.Expression Normalize(Relational.Expression inner)
        {
            return Relational.Expression.IfNull(inner, Relational.Expression.Zero());
        }

        public bool SupportsSingleValue { get { return false; } }

        public AttributeDefinition CreateAttributeDefinition(AttributeDefinition lhs)
        {
            return new AggregatedAttributeDefinition(lhs, this);
        }
        #endregion
    }

    /// <summary>
    /// True only when every aggregated Boolean is true.
    /// </summary>
    internal class AndAggregationOperation : IAggregateOperation
    {
        #region IAggregateOperation Members

        string IAggregateOperation.Name { get { return "@And"; } }

        AttributeType IAggregateOperation.ResultType { get { return AttributeType.Boolean; } }

        AttributeType IAggregateOperation.AggregatedType { get { return AttributeType.Boolean; } }

        public Relational.Expression Aggregate(Relational.Expression inner)
        {
            // The case expression starts with false as its fallback, and one branch below yields
            // true.
            var switchstatement = Relational.Expression.Case(false);
            var stmt = Relational.Expression.IfNull(
                Relational.Expression.Sum(Relational.Expression.Cast(inner,System.Data.DbType.Int32)), Relational.Expression.Zero());
            // True when the number of true values equals the row count: values true, true, false
            // give sum 2 against count 3, so false; an empty set gives 0 = 0, so true.
            switchstatement.Add(Relational.Predicate.Equal(stmt, Relational.Expression.Count()), true);
            return switchstatement;
        }

        public Relational.Expression Normalize(Relational.Expression inner)
        {
            // A null result normalizes to true, the same answer as for an empty set.
            return Relational.Expression.IfNull(inner, true);
        }

        public bool SupportsSingleValue { get { return false; } }

        public AttributeDefinition CreateAttributeDefinition(AttributeDefinition lhs)
        {
            return new AggregatedAttributeDefinition(lhs, this);
        }

        #endregion
    }

    /// <summary>
    /// True when at least one aggregated Boolean is true.
    /// </summary>
    internal class OrAggregationOperation : IAggregateOperation
    {
        #region IAggregateOperation Members

        string IAggregateOperation.Name { get { return "@Or"; } }

        AttributeType IAggregateOperation.ResultType { get { return AttributeType.Boolean; } }

        AttributeType IAggregateOperation.AggregatedType { get { return AttributeType.Boolean; } }

        public Relational.Expression Aggregate(Relational.Expression inner)
        {
            var switchstatement = Relational.Expression.Case(false);
            var stmt = Relational.Expression.IfNull(
                Relational.Expression.Sum(Relational.Expression.Cast(inner,System.Data.DbType.Int32)), Relational.Expression.Zero());
            // A sum above zero means some value was true: true, false gives 1 > 0, so true; an
            // empty set gives 0, so false.
            switchstatement.Add(Relational.Predicate.GreaterThan(stmt, Relational.Expression.Zero()), true);
            return switchstatement;
        }

        public Relational.Expression Normalize(Relational.Expression inner)
        {
            // A null result normalizes to false, consistent with the empty-set answer.
            return Relational.Expression.IfNull(inner, false);
        }

        public bool SupportsSingleValue { get { return false; } }

        public AttributeDefinition CreateAttributeDefinition(AttributeDefinition lhs)
        {
            return new AggregatedAttributeDefinition(lhs, this);
        }
        #endregion
    }

    /// <summary>
    /// Earliest date; Normalize passes the value through, so no rows leave it null.
    /// </summary>
    internal class MinDateAggregationOperation : IAggregateOperation
    {
        #region IAggregateOperation Members

        string IAggregateOperation.Name { get { return "@MinDate"; } }

        AttributeType IAggregateOperation.ResultType { get { return AttributeType.Date; } }

        AttributeType IAggregateOperation.AggregatedType { get { return AttributeType.Date; } }

        public Relational.Expression Aggregate(Relational.Expression inner)
        {
            return Relational.Expression.Min(inner);
        }

        public Relational.Expression Normalize(Relational.Expression inner)
        {
            return inner;
        }

        public bool SupportsSingleValue { get { return false; } }

        public AttributeDefinition CreateAttributeDefinition(AttributeDefinition lhs)
        {
            return new AggregatedAttributeDefinition(lhs, this);
        }
        #endregion
    }

    /// <summary>
    /// Latest date, built with Max and also left null when nothing is aggregated.
    /// </summary>
    internal class MaxDateAggregationOperation : IAggregateOperation
    {
        #region IAggregateOperation Members

        string IAggregateOperation.Name { get { return "@MaxDate"; } }

        AttributeType IAggregateOperation.ResultType { get { return AttributeType.Date; } }

        AttributeType IAggregateOperation.AggregatedType { get { return AttributeType.Date; } }

        public Relational.Expression Aggregate(Relational.Expression inner)
        {
            return Relational.Expression.Max(inner);
        }

        public Relational.Expression Normalize(Relational.Expression inner)
        {
            return inner;
        }

        public bool SupportsSingleValue { get { return false; } }

        public AttributeDefinition CreateAttributeDefinition(AttributeDefinition lhs)
        {
            return new AggregatedAttributeDefinition(lhs, this);
        }
        #endregion
    }

    /// <summary>
    /// Takes the maximum State value, comparing states by however the database orders their stored
    /// values.
    /// </summary>
    internal class MaxStateAggregationOperation : IAggregateOperation
    {
        #region IAggregateOperation Members

        string IAggregateOperation.Name { get { return "@MaxState"; } }

        AttributeType IAggregateOperation.ResultType { get { return AttributeType.State; } }

        AttributeType IAggregateOperation.AggregatedType { get { return AttributeType.State; } }

        public Relational.Expression Aggregate(Relational.Expression inner)
        {
            return Relational.Expression.Max(inner);
        }

        public Relational.Expression Normalize(Relational.Expression inner)
        {
            return inner;
        }

        public bool SupportsSingleValue { get { return false; } }

        public AttributeDefinition CreateAttributeDefinition(AttributeDefinition lhs)
        {
            return new AggregatedAttributeDefinition(lhs, this);
        }

        #endregion
    }
    #endregion
}
