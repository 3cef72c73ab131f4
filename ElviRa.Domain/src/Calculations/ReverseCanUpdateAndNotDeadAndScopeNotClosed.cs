/*
 * Inverts the base class's can-update, not-dead and scope-not-closed predicate, reusing its logic
 * and returning the reversed result.
 */
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class ReverseCanUpdateAndNotDeadAndScopeNotClosed : CanUpdateAndNotDeadAndScopeNotClosed {
        protected override Predicate GetPredicate(ICalculationContext ctx) {
            return base.GetPredicate(ctx).Reverse();
        }
    }
}
