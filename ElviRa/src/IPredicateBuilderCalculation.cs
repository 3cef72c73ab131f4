/*
 * Builds a relational predicate for an operator, polarity and value within a calculation context.
 */
using ElviRa.Relational;

namespace ElviRa
{
    public interface IPredicateBuilderCalculation
    {
        Predicate BuildPredicate(OpType op, bool polarity, object value, ICalculationContext ctx);
    }
}
