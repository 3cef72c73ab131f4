/*
 * Produces a boolean expression that allows quick signup on a work item while its AssetState ranks
 * below Closed. Initialize must run first.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class WorkitemIsQuickSignupValid : IAttributeCalculation
    {
        private IAttributeDefinition _assetState;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetState = assetType.GetAttributeDefinition("AssetState");
        }

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        /// <summary>
        /// The overloaded &lt; operator builds the comparison as an expression instead of
        /// evaluating it here.
        /// </summary>
        public Expression GetExpression(ICalculationContext ctx)
        {
            // Quick signup is allowed only while the state ranks below Closed.
            return ctx.GetExpression(_assetState) < (Expression) (byte) AssetState.Closed;
        }
    }
}
