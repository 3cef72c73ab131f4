using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class MemberIsInactivateCollaboratorValid : IAttributeCalculation
    {
        /// <summary>
        /// The only state in which a collaborator may be inactivated; no other value passes.
        /// </summary>
        private const byte InactivatableCollaboratorState = (byte)MemberState.Collaborator;

        /// <summary>
        /// Both attributes must be true: the state equals that value and the member is a
        /// collaborator.
        /// </summary>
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

        public Expression GetExpression(ICalculationContext ctx)
        {
            // Collaborator Member is valid for Inactivation only if its asset state is the inactivatable collaborator state and it is a collaborator member.
            return Predicate.And (new Predicate[]{Predicate.Equal(ctx.GetExpression(_assetstate), InactivatableCollaboratorState ),
                                  Predicate.OfExpression (ctx.GetExpression(_isCollaborator))});
        }
    }
}
