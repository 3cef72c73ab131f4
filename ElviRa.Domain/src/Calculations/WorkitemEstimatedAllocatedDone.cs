/*
 * Computes the allocated work already done on a workitem as its allocated detail estimate minus
 * its allocated to-do.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class WorkitemEstimatedAllocatedDone : IAttributeCalculation {
        private IAttributeDefinition _detailestimate;
        private IAttributeDefinition _todo;

        public AttributeType ResultType {
            get { return AttributeType.Numeric; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _detailestimate = assetType.GetAttributeDefinition("AllocatedDetailEstimate");
            _todo = assetType.GetAttributeDefinition("AllocatedToDo");
        }

        public Expression GetExpression(ICalculationContext ctx) {
            // For example, an estimate of 8 and a to-do of 3 give 5; a to-do larger than the
            // estimate gives a negative value.
            return Expression.Subtraction(ctx.GetExpression(_detailestimate), ctx.GetExpression(_todo));
        }
    }
}
