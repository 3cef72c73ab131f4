/*
 * Allows a scope's schedule to change when the scope has no schedule or no non-deleted workitems
 * assigned to a timebox; false is supplied to the licensed base as DefaultResult.
 */
using ElviRa.Calculations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations {
    public class ScopeCanChangeSchedule : LicensedCalculation {
        private IAttributeDefinition _schedule;
        private IAttributeDefinition _workitems;

        public override void Initialize(IMetaModel meta, IAssetType assetType, string initializer) {
            base.Initialize(meta, assetType, initializer);

            _schedule = assetType.GetAttributeDefinition("Schedule");
            // The filter keeps only workitems that are not deleted and have a timebox, so deleted
            // or unscheduled ones never block the change.
            _workitems = assetType.GetAttributeDefinition("Workitems[AssetState!='Deleted'&Timebox!='NULL']");
        }

        public override AttributeType ResultType {
            get { return AttributeType.Boolean; }
        }

        protected override Expression DefaultResult {
            get { return false; }
        }

        protected override Expression InternalGetExpression(ICalculationContext ctx) {
            return Predicate.Or(
                Predicate.IsNull(ctx.GetExpression(_schedule)), // scope doesn't have a schedule
                Predicate.NotExists((SubqueryExpression) ctx.GetExpression(_workitems))); // no sched'ed workitems
        }
    }
}
