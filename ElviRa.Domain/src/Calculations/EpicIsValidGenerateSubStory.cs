using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Domain.Rules;

namespace ElviRa.Domain.Calculations
{
    /// <summary>
    /// to handle the justification of determining if the epic can have a sub story generated from it
    /// </summary>
    public class EpicIsValidGenerateSubStory : IAttributeCalculation
    {
        private IAttributeDefinition _assetstate;
        /// <summary>
        /// The constant is built once per instance; anything below Closed counts as still active.
        /// </summary>
        private readonly Expression _closed = (byte)AssetState.Closed;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
        }

        public AttributeType ResultType { get { return AttributeType.Boolean; } }

        public Expression GetExpression(ICalculationContext ctx)
        {
            // This also covers EpicIsValidGenerateSubEpic, which inherits the check unchanged.
            return Predicate.LessThan(ctx.GetExpression(_assetstate), _closed);
        }
    }
}
