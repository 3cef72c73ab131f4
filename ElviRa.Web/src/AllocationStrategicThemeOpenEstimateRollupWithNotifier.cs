/*
 * Strategic-theme open-estimate column: hands the base renderer a memoized wrapper around the
 * theme calculator, resolved from the locator on each access.
 */
namespace ElviRa.Web
{
  using Profile;
  using ServiceLocator;

  public class AllocationStrategicThemeOpenEstimateRollupWithNotifier : AllocationOpenEstimateRollupWithNotifierBase
  {
    public AllocationStrategicThemeOpenEstimateRollupWithNotifier(IProfile config) : base(config) { }

    protected override CustomColumnCalculator calculator
    {
      get { return Locator.Resolve<MemoizedCalculator<AllocationStrategicThemeOpenEstimateCalculator>>(); }
    }
  }
}
