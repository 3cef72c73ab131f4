/*
 * Picks a schedule's active timebox with the earliest end date, returned as a relation to Timebox.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class ScheduleEarliestActiveTimebox : IAttributeCalculation, IRelationCalculation {
        private IAttributeDefinition _timeboxes;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            _timeboxes = assetType.GetAttributeDefinition("Timeboxes[AssetState='Active']");
        }

        public AttributeType ResultType {
            get { return AttributeType.Relation; }
        }

        public string RelatedAssetToken {
            get { return "Timebox"; }
        }

        public Expression GetExpression(ICalculationContext ctx) {
            var subQuery = (SubqueryExpression) ctx.GetExpression(_timeboxes);
            var subSelect = subQuery.SelectStatement;

            // Sorting by EndDate ascending and keeping only the top row reduces the active
            // timeboxes to one reference; the subquery from the context is changed in place and
            // then returned.
            subSelect.OrderBy(subSelect["EndDate"], Sort.Ascending);
            subSelect.TopOne = true;

            return subQuery;
        }
    }
}
