/*
 * Yields a boolean calculation that holds only when a member's AssetState equals Closed and its
 * IsCollaborator attribute is true, joining both with AND. Initialize caches both attribute
 * definitions, so it must run before GetExpression.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class MemberIsReactivateCollaboratorValid : IAttributeCalculation
    {
        private IAttributeDefinition _assetstate,_isCollaborator;

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
            _isCollaborator = assetType.GetAttributeDefinition("IsCollaborator");
        }

        /// <summary>
        /// Matches MemberIsReactivateValid except that IsCollaborator is required true here rather
        /// than negated.
        /// </summary>
        public Expression GetExpression(ICalculationContext ctx)
        {
            //Member is valid for Reactivation only if its asset state is closed and  a collaborator type.
            return Predicate.And (new Predicate[]{Predicate.Equal(ctx.GetExpression(_assetstate), (byte)AssetState.Closed),
                                  Predicate.OfExpression (ctx.GetExpression(_isCollaborator))});
        }
    }
}
