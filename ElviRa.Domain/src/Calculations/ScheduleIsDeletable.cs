/*
 * A schedule is deletable when the CanUpdateAndNotClosed predicate holds and no scope in a state
 * other than Closed is attached through ScheduledScopes.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class ScheduleIsDeletable : CanUpdateAndNotClosed
    {
        private IAttributeDefinition _scopes;

        protected override void PostInitialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            // The base must initialize first so its own attribute definitions are set before
            // GetPredicate combines them.
            base.PostInitialize(meta, assetType, initializer);
            _scopes = assetType.GetAttributeDefinition("ScheduledScopes[AssetState!='Closed']");
        }

        protected override Predicate GetPredicate(ICalculationContext ctx)
        {
            return Predicate.And(base.GetPredicate(ctx), Predicate.NotExists((SubqueryExpression) ctx.GetExpression(_scopes)));
        }
    }
}
