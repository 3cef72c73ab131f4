/*
 * Scope breakdown over Epic Swag: only the per-scope summed attribute changes, so querying,
 * overlap weighting and row building are inherited.
 */
namespace ElviRa.Web
{
  public class AllocationScopeOpenSwagCalculator : AllocationScopeOpenEstimateCalculator
  {
    protected override IAttributeDefinition _workitemSumAttributeDefinition
    {
      get
      {
        return Helper.ToAttributeDefinition(
          "Scope.Workitems:Epic[-SuperAndUp[Scope=$BudgetApplicableScopes];EffectiveAssetState!='Closed';Swag].Swag.@Sum");
      }
    }
  }
}
