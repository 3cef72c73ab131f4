using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Domain.Rules;

namespace ElviRa.Domain.Calculations
{
    /// <summary>
    /// to handle the justification of determining if the epic can assign self and subs to scope
    /// </summary>
    public class EpicIsAssignSubsAndMeToScope : IAttributeCalculation
    {
        private IAttributeDefinition _assetstate;
        /// <summary>
        /// The Closed state is held as an expression; states that sort below it are the open ones.
        /// </summary>
        private readonly Expression _closed = (byte)AssetState.Closed;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
        }

        public AttributeType ResultType { get { return AttributeType.Boolean; } }

        public Expression GetExpression(ICalculationContext ctx)
        {
            return Predicate.LessThan(ctx.GetExpression(_assetstate), _closed);
        }
    }
}
