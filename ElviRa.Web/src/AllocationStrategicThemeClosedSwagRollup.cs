/*
 * Closed-swag rollup column for strategic themes. The base class renders the total; this class
 * only supplies the memoized strategic-theme swag calculator.
 */
using ElviRa.Profile;
using ElviRa.ServiceLocator;

namespace ElviRa.Web
{
    public class AllocationStrategicThemeClosedSwagRollup : AllocationClosedEstimateRollupBase
    {
        protected override CustomColumnCalculator calculator
        {
            get { return Locator.Resolve<MemoizedCalculator<AllocationStrategicThemeCloseSwagCalculator>>(); }
        }


        public AllocationStrategicThemeClosedSwagRollup(IProfile config)
            : base(config)
        {
        }
    }
}
