/*
 * Computes a key result's progress in the database by passing its type, current, target, critical
 * and initial values to the SQL function dbo.KeyResultProgress; the arithmetic lives in that
 * function, not here.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class KeyResultProgress : IAttributeCalculation {
        private IAttributeDefinition _type;
        private IAttributeDefinition _currentValue;
        private IAttributeDefinition _targetValue;
        private IAttributeDefinition _initialValue;
        private IAttributeDefinition _criticalValue;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _type = assetType.GetAttributeDefinition("Type");
            _currentValue = assetType.GetAttributeDefinition("CurrentValue");
            _targetValue = assetType.GetAttributeDefinition("TargetValue");
            _initialValue = assetType.GetAttributeDefinition("InitialValue");
            _criticalValue = assetType.GetAttributeDefinition("CriticalValue");
        }

        public AttributeType ResultType {
            get {
                return AttributeType.Numeric;
            }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            // Arguments are positional and differ from the field order: critical comes before
            // initial, so this order must match the function's parameter list.
            return Expression.Function(
                "dbo.KeyResultProgress", ctx.GetExpression(_type), ctx.GetExpression(_currentValue),
                ctx.GetExpression(_targetValue), ctx.GetExpression(_criticalValue), ctx.GetExpression(_initialValue));
        }
    }
}
