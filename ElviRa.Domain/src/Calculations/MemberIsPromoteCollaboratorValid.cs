/*
 * Decides whether a member can be promoted from collaborator: the asset state must equal the
 * Collaborator member state code and the IsCollaborator attribute must be true.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class MemberIsPromoteCollaboratorValid : IAttributeCalculation {
        /// <summary>
        /// Compared against the AssetState attribute, so it holds a MemberState code cast to byte
        /// rather than an AssetState value.
        /// </summary>
        private const byte PromotableStateCode = (byte)MemberState.Collaborator;

        private IAttributeDefinition _assetstate;
        private IAttributeDefinition _isCollaborator;

        public AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
            _isCollaborator = assetType.GetAttributeDefinition("IsCollaborator");
        }

        public Expression GetExpression(ICalculationContext ctx) {
            return Predicate.And(
                Predicate.Equal(
                    ctx.GetExpression(_assetstate),
                    PromotableStateCode),
                Predicate.OfExpression(ctx.GetExpression(_isCollaborator)));
        }
    }
}
