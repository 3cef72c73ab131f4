/*
 * Tests whether a timebox's state code equals the expected code passed as the initializer, so one
 * class serves several state checks configured by metadata.
 */
using System.Data;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class TimeboxCheckState : IAttributeCalculation {
        private IAttributeDefinition _statecode;
        private string _expected;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _statecode = assetType.GetAttributeDefinition("State.Code");
            _expected = initializer;
        }

        public AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            return Predicate.Equal(ctx.GetExpression(_statecode),
                                   Expression.Literal(_expected, DbType.AnsiStringFixedLength));
        }
    }
}
