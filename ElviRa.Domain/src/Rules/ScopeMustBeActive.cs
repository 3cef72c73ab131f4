/*
 * Post-validation for an asset with a Scope: the condition is true when the scope's original
 * AssetState is Closed or higher but below Deleted, whatever the asset's own change.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    /// <summary>
    /// Name: Scope must be Active
    /// Description: Scope must not be closed
    /// </summary>
    public class ScopeMustBeActive : RuleBase 
    {
        private readonly Expression _deleted = (byte)AssetState.Deleted;
        private readonly Expression _closed = (byte)AssetState.Closed;

        public void Process(IBusinessRuleContext ctx)
        {
            var laststatus = ctx.Original(ctx.MainAssetType.GetAttributeDefinition("Scope.AssetState"));
            // Example: a scope stored as Deleted fails the upper bound, so the condition is false
            // for it.
            var wasClosed = Predicate.And(Predicate.GreaterOrEqual(laststatus,_closed),
                                            Predicate.LessThan(laststatus,_deleted));
            ctx.AddPostvalidation(ConditionalThrow(wasClosed));
        }
    }
}
