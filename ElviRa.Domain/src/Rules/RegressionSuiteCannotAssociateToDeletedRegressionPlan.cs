/*
 * Postvalidation that rejects a regression suite whose final regression plan is in the Deleted
 * asset state.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    public class RegressionSuiteCannotAssociateToDeletedRegressionPlan : RuleBase, IBusinessRule
    {
        private IAttributeDefinition _regressionPlanAssetState;
        private Expression _deleted;

        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _regressionPlanAssetState = meta.GetAttributeDefinition("RegressionSuite.RegressionPlan.AssetState");
            // The byte is converted to an Expression once here and reused by every Process call.
            _deleted = (byte)AssetState.Deleted;
        }

        public void Process(IBusinessRuleContext ctx)
        {
            var isDeleted = Predicate.Equal(ctx.Final(_regressionPlanAssetState), _deleted);

            ctx.AddPostvalidation(ConditionalThrow(isDeleted));
        }
    }
}
