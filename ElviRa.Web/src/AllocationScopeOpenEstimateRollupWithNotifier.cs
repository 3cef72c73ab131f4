/*
 * Scope open-estimate column: hands the base renderer a memoized wrapper around the scope
 * calculator, resolved from the locator on each access.
 */
namespace ElviRa.Web
{
  using Profile;
  using ServiceLocator;

  public class AllocationScopeOpenEstimateRollupWithNotifier : AllocationOpenEstimateRollupWithNotifierBase
  {
    public AllocationScopeOpenEstimateRollupWithNotifier(IProfile config) : base(config) { }

    protected override CustomColumnCalculator calculator
    {
      get { return Locator.Resolve<MemoizedCalculator<AllocationScopeOpenEstimateCalculator>>(); }
    }
  }
}
