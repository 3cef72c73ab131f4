/*
 * Counts the items an issue blocks that are not closed, summing the open blocked primary workitems
 * and the open blocked epics into one numeric result.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class IssueBlockedWorkitemsCount : IAttributeCalculation {
        private IAttributeDefinition _primaryworkitems;
        private IAttributeDefinition _epics;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            // Looked up on the whole meta model by full token, so the Issue prefix is needed; the
            // filter drops closed items before counting.
            _primaryworkitems = meta.GetAttributeDefinition("Issue.BlockedPrimaryWorkitems[AssetState!='Closed'].@Count");
            _epics = meta.GetAttributeDefinition("Issue.BlockedEpics[AssetState!='Closed'].@Count");
        }

        public AttributeType ResultType {
            get { return AttributeType.Numeric; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            return Expression.Addition(ctx.GetExpression(_primaryworkitems), ctx.GetExpression(_epics));
        }
    }
}
