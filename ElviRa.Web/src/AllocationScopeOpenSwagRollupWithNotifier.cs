/*
 * Scope Swag column: renders the same way as the estimate column, but the base renderer gets a
 * memoized wrapper around the scope Swag calculator.
 */
namespace ElviRa.Web
{
  using Profile;
  using ServiceLocator;

  public class AllocationScopeOpenSwagRollupWithNotifier : AllocationOpenEstimateRollupWithNotifierBase
  {
    public AllocationScopeOpenSwagRollupWithNotifier(IProfile config) : base(config) { }

    protected override CustomColumnCalculator calculator
    {
      get { return Locator.Resolve<MemoizedCalculator<AllocationScopeOpenSwagCalculator>>(); }
    }
  }
}
