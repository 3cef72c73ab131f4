/*
 * Returns a boolean predicate that lets a team be inactivated unless its AssetState equals Closed.
 * Initialize resolves the AssetState attribute that GetExpression compares.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class TeamIsInactivateValid : IAttributeCalculation
    {
        private IAttributeDefinition _assetstate;

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
        }

        /// <summary>
        /// A NULL state makes NotEqual unknown rather than true, so such a row does not pass.
        /// </summary>
        public Expression GetExpression(ICalculationContext ctx)
        {
            // Any state other than Closed passes, including states ranked above Closed.
            return Predicate.NotEqual(ctx.GetExpression(_assetstate), (Expression) (byte) AssetState.Closed);
        }
    }
}
