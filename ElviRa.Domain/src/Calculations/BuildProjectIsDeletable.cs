/*
 * Builds a boolean predicate that holds when CanUpdate is true, the asset state is below the
 * closed value, and no linked scope that is not Deleted exists.
 */
using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class BuildProjectIsDeletable : BuildProjectStateCheck
    {
        private IAttributeDefinition _canUpdate;
        private IAttributeDefinition _scopes;

        protected override void InternalInitialize(IAssetType assettype)
        {
            // The base call runs before these lookups; _assetstate and _closed used in
            // GetPredicate are not declared in this class.
            base.InternalInitialize(assettype);
            _canUpdate = assettype.GetAttributeDefinition("CanUpdate");
            // The filter keeps only scopes not in the Deleted state, so deleted scopes never block
            // deletion.
            _scopes = assettype.GetAttributeDefinition("Scopes[AssetState!='Deleted']");
        }

        protected override Predicate GetPredicate(ICalculationContext ctx)
        {
            // The scopes expression is cast to SubqueryExpression because NotExists takes a
            // subquery; if no matching scope rows come back, that clause passes.
            return Predicate.And(ctx.GetExpression(_canUpdate),
                                 Predicate.LessThan(ctx.GetExpression(_assetstate), _closed),
                                 Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_scopes)));
        }
    }
}
