/*
 * Reuses the base scope breakdown but sums Swag of closed epics done in the budget range instead
 * of primary workitem estimates.
 */
namespace ElviRa.Web {
    public class AllocationScopeClosedSwagCalculator : AllocationScopeClosedEstimateCalculator {
        protected override IAttributeDefinition _workitemSumAttributeDefinition
            => Helper.ToAttributeDefinition("Scope.Workitems:Epic[-SuperAndUp[Scope=$BudgetApplicableScopes];EffectiveAssetState='Closed';Swag;DoneDate>=$BudgetMinChangeDate;DoneDate<=$BudgetMaxChangeDate].Swag.@Sum");
    }
}
