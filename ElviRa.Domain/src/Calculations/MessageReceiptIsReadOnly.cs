/*
 * Marks a message receipt read-only purely from its asset state. Initialize resolves the state
 * attribute, and GetExpression compares it to the cached Dead literal.
 */
using System;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    /// <summary>
    /// A receipt becomes read-only once its state reaches 192 or higher; any lower state keeps it
    /// editable.
    /// </summary>
    public class MessageReceiptIsReadOnly : IAttributeCalculation
    {
        private readonly Expression _dead = (Expression)(byte)AssetState.Dead;
        private IAttributeDefinition _assetState;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _assetState = assetType.GetAttributeDefinition(ModelBaseAssetDetails.AssetStateAttribute);
        }

        #region Implementation of IAttributeCalculation
        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        /// <summary>
        /// A subclass may override this rule. As written, a state one below Dead yields false and
        /// Dead itself yields true.
        /// </summary>
        public virtual Expression GetExpression(ICalculationContext ctx)
        {
            return Predicate.GreaterOrEqual(ctx.GetExpression(_assetState), _dead);
        }
        #endregion
    }
}
