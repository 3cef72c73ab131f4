/*
 * Runs the strategic-theme breakdown over epics and their Swag instead of primary work items and
 * Estimate. Every work-item attribute the base reads is re-pointed at Epic, and both item
 * relations now select epics that carry Swag. UnitOfMeasure returns Swag, which turns off
 * recording items with non-applicable themes and merging them back in GetWorkItemsToProcess. A
 * null allocation theme therefore sees only the relation's own items.
 */
using ElviRa.Domain.Enumerations;

namespace ElviRa.Web
{
  public class AllocationStrategicThemeOpenSwagCalculator : AllocationStrategicThemeOpenEstimateCalculator
  {
    protected override IAttributeDefinition _allBudgetWorkitemsAttributeDefinition
    {
      get
      {
        return Helper.ToAttributeDefinition(
          "Allocation.Asset:StrategicTheme.Epics[EffectiveAssetState!='Closed';Scope.EndDate;Swag;-SuperAndUp[Scope=$BudgetApplicableScopes]]");
      }
    }

    /// <summary>
    /// The themed-supers relation becomes Epic.ID; GetStrategicThemes and both nested subselects in
    /// ModifyQuery read supers through this property.
    /// </summary>
    protected override IAttributeDefinition _workitemSupersWithStrategicThemesAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("Epic.ID"); }
    }

    protected override IAttributeDefinition _workitemScopeBeginDateAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("Epic.Scope.BeginDate"); }
    }

    protected override IAttributeDefinition _workitemScopeEndDateAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("Epic.Scope.EndDate"); }
    }

    protected override IAttributeDefinition _workitemScopeAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("Epic.Scope"); }
    }
    protected override IAttributeDefinition _workitemNameAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("Epic.Name"); }
    }
    protected override IAttributeDefinition _workitemIsClosedAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("Epic.IsClosed"); }
    }
    /// <summary>
    /// Swag is read wherever the base reads an estimate, so overlap weighting and theme division
    /// apply to it.
    /// </summary>
    protected override IAttributeDefinition _workitemEstimateAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("Epic.Swag"); }
    }
    protected override IAttributeDefinition _workitemNoneAllocationAttributeDefinition
    {
      get
      {
        return
          Helper.ToAttributeDefinition(
            "Allocation.Budget.Scope.ChildrenMeAndDown[AssetState!='Dead';ParentMeAndUp.ScopeLabels=$BudgetScopeLabel;EndDate;EndDate>=$BudgetMinChangeDate].Workitems:Epic[EffectiveAssetState!='Closed';Scope.EndDate;Swag;-SuperAndUp[Scope=$BudgetApplicableScopes]]");
      }
    }
    protected override IAttributeDefinition _workitemOrderAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("Epic.Order"); }
    }
    protected override BudgetUnitOfMeasure UnitOfMeasure
    {
      get { return BudgetUnitOfMeasure.Swag; }
    }
  }
}
