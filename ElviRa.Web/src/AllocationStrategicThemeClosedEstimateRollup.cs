/*
 * Closed-estimate rollup column for strategic themes. The base class does all rendering; this
 * class only supplies the memoized strategic-theme estimate calculator.
 */
using ElviRa.Profile;
using ElviRa.ServiceLocator;

namespace ElviRa.Web
{
    public class AllocationStrategicThemeClosedEstimateRollup : AllocationClosedEstimateRollupBase
    {
        protected override CustomColumnCalculator calculator
        {
            get { return Locator.Resolve<MemoizedCalculator<AllocationStrategicThemeClosedEstimateCalculator>>(); }
        }


        public AllocationStrategicThemeClosedEstimateRollup(IProfile config)
            : base(config)
        {
        }
    }
}
