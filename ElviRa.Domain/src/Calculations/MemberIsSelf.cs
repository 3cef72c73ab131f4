/*
 * Tells whether a member record is the one making the request, by comparing the member's ID with
 * the calculation context's instigator.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class MemberIsSelf : IAttributeCalculation {
        private IAttributeDefinition _id;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            // Takes the type's identity attribute directly instead of looking one up by token.
            _id = assetType.IDAttribute;
        }

        public AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            return Predicate.Equal(ctx.GetExpression(_id), ctx.Instigator);
        }
    }
}
