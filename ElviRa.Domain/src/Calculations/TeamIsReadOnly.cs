/*
 * Teams get their read-only flag from the inherited CanUpdateAndNotDead predicate, passed through
 * Reverse.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class TeamIsReadOnly : CanUpdateAndNotDead
    {
        protected override Predicate GetPredicate(ICalculationContext ctx)
        {
            return base.GetPredicate(ctx).Reverse();
        }
    }
}
