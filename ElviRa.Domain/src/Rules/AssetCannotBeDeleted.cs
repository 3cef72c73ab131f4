/*
 * Rejects a change in a postvalidation when the asset's final AssetState equals 0xff while the
 * child attribute named by the initializer still yields any row; both attribute definitions are
 * resolved once in InternalInitialize, before Process runs.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
     public class AssetCannotBeDeleted : RuleBase
    {
        private IAttributeDefinition AssetState;
        private IAttributeDefinition _childAsset;
     
        protected override void InternalInitialize(IMetaModel meta, string initializer)
        {
            _childAsset = meta.GetAttributeDefinition(initializer);
            // The state attribute is looked up on the asset type reported by the named child
            // attribute, not on a fixed type.
            AssetState = _childAsset.AssetType.GetAttributeDefinition("AssetState");
        }

        public void Process(IBusinessRuleContext ctx)
        {
           ctx.AddPostvalidation(ConditionalThrow(
               Predicate.And(
                   Predicate.Equal(ctx.Final(AssetState), (Expression)(byte)0xff),            
                   Predicate.Exists((SubqueryExpression)ctx.Final(_childAsset))
                   )));
        }
    }
}
