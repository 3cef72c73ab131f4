/*
 * Yields true when at least one SelectedValues row whose AssetState is not Closed exists for the
 * team. Closed rows alone give false.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class TeamHasProcess : IAttributeCalculation
    {
        private IAttributeDefinition _statuses;

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            // Closed entries are filtered out inside the subquery, so Exists counts only the
            // remaining entries.
            _statuses = assetType.GetAttributeDefinition("SelectedValues[AssetState!='Closed']");
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            return Predicate.Exists((SubqueryExpression) ctx.GetExpression(_statuses));
        }
    }
}
