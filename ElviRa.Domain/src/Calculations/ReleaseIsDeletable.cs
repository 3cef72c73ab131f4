/*
 * Lets a release be deleted only when it is updatable, its state is below Closed, and no primary
 * workitems or epics matching the given AssetState filters remain linked. The two relation
 * attributes resolve to subqueries, which are checked with NotExists.
 */
using System;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class ReleaseIsDeletable : IAttributeCalculation {
        private IAttributeDefinition _canUpdate;
        private IAttributeDefinition _workitems, _epics;
        private IAttributeDefinition _assetState;
        /// <summary>
        /// Each instance converts the Closed state's byte value to an expression once and reuses
        /// it.
        /// </summary>
        private readonly Expression _closed = (Expression)(byte)AssetState.Closed;

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _canUpdate = assetType.GetAttributeDefinition("CanUpdate");
            // The bracketed filter decides which linked workitems count as blocking; the epics
            // filter below uses the same conditions.
            _workitems = assetType.GetAttributeDefinition("PrimaryWorkitems[AssetState!='Dead'|AssetState='200']");
            _epics = assetType.GetAttributeDefinition("Epics[AssetState!='Dead'|AssetState='200']");
            _assetState = assetType.GetAttributeDefinition(ModelBaseAssetDetails.AssetStateAttribute); ;
        }

        public Expression GetExpression(ICalculationContext ctx) {
            // All four clauses must hold; an empty workitem or epic subquery passes its NotExists
            // clause.
            return Predicate.And(
                ctx.GetExpression(_canUpdate), 
                Predicate.LessThan(ctx.GetExpression(_assetState), _closed),
                Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_workitems)), 
                Predicate.NotExists((SubqueryExpression)ctx.GetExpression(_epics)));
        }
    }
}
