/*
 * Switches the strategic-theme closed-estimate calculation from primary workitem estimates to Swag
 * on closed epics. Every attribute path the base class exposes as virtual is pointed at Epic, and
 * the unit of measure is set to Swag.
 */
using ElviRa.Domain.Enumerations;

namespace ElviRa.Web {
    public class AllocationStrategicThemeCloseSwagCalculator : AllocationStrategicThemeClosedEstimateCalculator {
        /// <summary>
        /// Starts from the theme's epics themselves rather than descending through SubsAndDown to
        /// primary workitems.
        /// </summary>
        protected override IAttributeDefinition _allBudgetWorkitemsAttributeDefinition
            => Helper.ToAttributeDefinition("Allocation.Asset:StrategicTheme.Epics[EffectiveAssetState='Closed';Swag;DoneDate>=$BudgetMinChangeDate;DoneDate<=$BudgetMaxChangeDate;-SuperAndUp[Scope=$BudgetApplicableScopes]]");

        /// <summary>
        /// GetStrategicThemes calls GetRelatedAssets on this path, so with Epic.ID it walks
        /// whatever this yields instead of epic supers.
        /// </summary>
        protected override IAttributeDefinition _workitemSupersWithStrategicThemesAttributeDefinition
			=> Helper.ToAttributeDefinition("Epic.ID");

        protected override IAttributeDefinition _workitemEstimateAttributeDefinition
            => Helper.ToAttributeDefinition("Epic.Swag");

        protected override IAttributeDefinition _workitemScopeAttributeDefinition
            => Helper.ToAttributeDefinition("Epic.Scope");

        protected override IAttributeDefinition _workitemNameAttributeDefinition
            => Helper.ToAttributeDefinition("Epic.Name");

        protected override IAttributeDefinition _workitemIsClosedAttributeDefinition
            => Helper.ToAttributeDefinition("Epic.IsClosed");

        protected override IAttributeDefinition _workitemNoneAllocationAttributeDefinition 
			=> Helper.ToAttributeDefinition("Allocation.Budget.Scope.ChildrenMeAndDown[AssetState!='Dead';ParentMeAndUp.ScopeLabels=$BudgetScopeLabel;EndDate;EndDate>=$BudgetMinChangeDate].Workitems:Epic[EffectiveAssetState='Closed';Swag;DoneDate>=$BudgetMinChangeDate;DoneDate<=$BudgetMaxChangeDate;-SuperAndUp[Scope=$BudgetApplicableScopes]]");

        protected override IAttributeDefinition _workitemOrderAttributeDefinition
			=> Helper.ToAttributeDefinition("Epic.Order");

        /// <summary>
        /// Swag disables the Points-only branches in the base class: GetWorkItemsToProcess does not
        /// merge in remembered workitems, and GetStrategicThemes records none.
        /// </summary>
        protected override BudgetUnitOfMeasure UnitOfMeasure { get; } = BudgetUnitOfMeasure.Swag;
    }
}
