/*
 * Adds one condition to the inherited predicate: the regression plan's asset state must be below
 * the inherited _closed value. PostInitialize resolves the plan state and also exposes the plan
 * scope state, so subclasses can add scope tests to their own predicates.
 */
using ElviRa.Meta;
using ElviRa.Domain.Rules;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public abstract class CanUpdateAndNotCrossAssetStateBoundaryAndPlanNotClosed : CanUpdateAndNotCrossAssetStateBoundary
    {
        IAttributeDefinition _planState;
        protected IAttributeDefinition PlanScopeState;

        protected override void PostInitialize(IMetaModel meta, IAssetType assettype, string initializer)
        {
            _planState = assettype.GetAttributeDefinition("RegressionPlan.AssetState");
            PlanScopeState = assettype.GetAttributeDefinition("RegressionPlan.Scope.AssetState");
        }
        /// <summary>
        /// The base predicate is kept in full and the plan test is ANDed onto it, so both must
        /// hold.
        /// </summary>
        protected override Predicate GetPredicate(ICalculationContext ctx)
        {
            return Predicate.And(
                base.GetPredicate(ctx),
                Predicate.LessThan(ctx.GetExpression(_planState), _closed));
        }
    }
}
