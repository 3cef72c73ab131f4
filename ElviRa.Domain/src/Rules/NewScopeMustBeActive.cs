using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
    /// <summary>
    /// Name: Scope must be Active
    /// Description: Scope must not be closed or deleted
    /// </summary>
    public class NewScopeMustBeActive : RuleBase 
    {
        private readonly Expression _closed = (byte)AssetState.Closed;

        public void Process(IBusinessRuleContext ctx)
        {
            IAttributeDefinition StateAttribute = ctx.MainAssetType.GetAttributeDefinition("Scope.AssetState");
            // Uses the final scope state, so Deleted and Dead, being at or above Closed, also
            // fail.
            Predicate closed = Predicate.GreaterOrEqual(ctx.Final(StateAttribute),_closed);
            ctx.AddPostvalidation(ConditionalThrow(closed));
        }
    }
}
