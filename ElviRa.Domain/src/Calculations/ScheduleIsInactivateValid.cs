/*
 * Decides whether a schedule may be inactivated. Its AssetState must be below Closed, and no scope
 * whose state is not Closed may still point at it.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class ScheduleIsInactivateValid : IAttributeCalculation
    {
        private IAttributeDefinition _assetstate;
        private IAttributeDefinition _scopes;


        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
            // The bracketed filter keeps only scopes not in the Closed state, so scopes that are
            // already Closed do not block inactivation.
            _scopes = assetType.GetAttributeDefinition("ScheduledScopes[AssetState!='Closed']");
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            // Both conditions must hold. An open schedule with one open scope gives false.
            return Predicate.And(
                Predicate.LessThan(ctx.GetExpression(_assetstate), (Expression) (byte) AssetState.Closed),
                Predicate.NotExists((SubqueryExpression) ctx.GetExpression(_scopes)));
        }
    }
}
