/*
 * Decides whether a scope may be converted to a team. The scope must be below Closed and have no
 * child that is not Deleted. It must also either have no schedule or share its parent's schedule.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class ScopeCheckConvertToTeam : IAttributeCalculation
    {
        private IAttributeDefinition _assetstate;
        private IAttributeDefinition _schedule;
        private IAttributeDefinition _parentSchedule;
        private IAttributeDefinition _children;

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
            _assetstate = assetType.GetAttributeDefinition("AssetState");
            _schedule = assetType.GetAttributeDefinition("Schedule");
            _parentSchedule = assetType.GetAttributeDefinition("Parent.Schedule");
            // The filter ignores Deleted children, so a scope whose children are all Deleted still
            // counts as childless.
            _children = assetType.GetAttributeDefinition("Children[AssetState!='Deleted']");
        }

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            Predicate noChildren = Predicate.NotExists((SubqueryExpression) ctx.GetExpression(_children));
            Predicate noSchedule = Predicate.IsNull(ctx.GetExpression(_schedule));
            // Equality against a null schedule on either side is never true. So a scope with a
            // schedule whose parent has none passes only through noSchedule, and since it has a
            // schedule, it fails.
            Predicate sameScheduleAsParent = Predicate.Equal(ctx.GetExpression(_parentSchedule), ctx.GetExpression(_schedule));
            Predicate scopeIsNotClosed = Predicate.LessThan(ctx.GetExpression(_assetstate), (Expression) (byte) AssetState.Closed);

            // Each condition is required, and the schedule test is an OR. For example, an open,
            // childless scope with a null schedule passes.
            return scopeIsNotClosed.And(noChildren).And(noSchedule.Or(sameScheduleAsParent));
        }
    }
}
