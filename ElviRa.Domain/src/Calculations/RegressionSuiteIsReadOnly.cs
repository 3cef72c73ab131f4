using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Domain.Rules;

namespace ElviRa.Domain.Calculations
{
    /// <summary>
    /// to handle the justification of determining if the regression suite is readonly.
    /// </summary>
    public class RegressionSuiteIsReadOnly : CanUpdateAndNotCrossAssetStateBoundaryAndPlanNotClosed
    {
        protected override Expression AssetStateBoundary
        {
            get
            {
                // The boundary here is the dead state, not Closed, so that state counts as the
                // asset state boundary.
                return _dead;
            }
        }

        protected override Predicate GetPredicate(ICalculationContext ctx)
        {
            // The suite is read-only unless the base rules pass and the plan's scope is below
            // Closed.
            return Predicate.NotAnd(
                base.GetPredicate(ctx),
                Predicate.LessThan(ctx.GetExpression(PlanScopeState),_closed));
        }
    }
}
