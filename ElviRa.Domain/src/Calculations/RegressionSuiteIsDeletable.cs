/*
 * Allows deleting a regression suite when four conditions hold: the inherited update,
 * state-boundary and open-plan checks pass; the plan's scope is below Closed or is Deleted; and no
 * non-deleted test set remains. PostInitialize resolves the test-set subquery on top of the base
 * definitions. The state boundary is overridden to the inherited _closed value.
 */
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Domain.Rules;

namespace ElviRa.Domain.Calculations
{
    /// <summary>
    /// to handle the justification of determining if the regression suite can be deleted
    /// </summary>
    public class RegressionSuiteIsDeletable : CanUpdateAndNotCrossAssetStateBoundaryAndPlanNotClosed
    {
        private IAttributeDefinition _testSets;
        private static readonly Expression _deleted = (byte)AssetState.Deleted;

        protected override void PostInitialize(IMetaModel meta, IAssetType assettype, string initializer)
        {
            base.PostInitialize(meta, assettype, initializer);

            _testSets = assettype.GetAttributeDefinition("TestSets[AssetState!='Deleted']");
        }

        protected override Predicate GetPredicate(ICalculationContext ctx)
        {

            // The scope state is evaluated once and used in both comparisons.
            Expression scopeState = ctx.GetExpression(PlanScopeState);
            return Predicate.And(
                base.GetPredicate(ctx),
                Predicate.Or(
                    Predicate.LessThan(scopeState, _closed),
                    Predicate.Equal(scopeState,_deleted)),
                Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_testSets)));
        }

        /// <summary>
        /// Using _closed as the boundary is what this class feeds into the inherited state-boundary
        /// check.
        /// </summary>
        protected override Expression AssetStateBoundary
        {
            get
            {
                return _closed;
            }
        }
    }
}
