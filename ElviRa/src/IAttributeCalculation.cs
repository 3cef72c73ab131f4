/*
 * Calculated attribute contract: it is initialized with an initializer string and then produces a
 * relational Expression for each calculation context.
 */
using ElviRa.Relational;
using ElviRa.Meta;

namespace ElviRa {
    public interface IAttributeCalculation {
        void Initialize(IMetaModel meta, IAssetType assetType, string initializer);
        AttributeType ResultType { get; }
        Expression GetExpression(ICalculationContext ctx);
    }
}
