/*
 * A timesheet may be inactivated only by the manager of its member. The rule holds when
 * Member.Manager equals the context's Instigator, so a timesheet whose member has no manager never
 * passes.
 */
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Calculations
{
    public class TimesheetIsInactivateValid : IAttributeCalculation
    {
        private IAttributeDefinition _memberManager;

        public AttributeType ResultType
        {
            get { return AttributeType.Boolean; }
        }

        public void Initialize(IMetaModel meta, IAssetType assetType, string initializer)
        {
             _memberManager = assetType.GetAttributeDefinition("Member.Manager");
        }

        public Expression GetExpression(ICalculationContext ctx)
        {
            // The path Member.Manager is resolved in the query, so no member or manager asset is
            // loaded here.
            var managerExpr = ctx.GetExpression(_memberManager);

            return managerExpr.EqualTo(ctx.Instigator);
        }
    }
}
