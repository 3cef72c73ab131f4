/*
 * An aggregate has a name, a result type and an aggregated type. It wraps an inner expression to
 * aggregate or normalize it, reports single-value support, and creates an attribute definition
 * from a left-hand one.
 */
using System;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal interface IAggregateOperation
    {
        String Name { get; }
        AttributeType ResultType { get; }
        AttributeType AggregatedType { get; }
        Expression Aggregate(Expression inner);
        Expression Normalize(Expression inner);
        bool SupportsSingleValue { get; }

        AttributeDefinition CreateAttributeDefinition(AttributeDefinition lhs);
    }
}
