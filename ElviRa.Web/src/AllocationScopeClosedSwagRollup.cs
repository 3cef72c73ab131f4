/*
 * Closed-swag rollup column for allocation scopes. The base class renders the total; this class
 * only picks the memoized scope swag calculator.
 */
using ElviRa.Profile;
using ElviRa.ServiceLocator;

namespace ElviRa.Web
{
    public class AllocationScopeClosedSwagRollup : AllocationClosedEstimateRollupBase
    {

        protected override CustomColumnCalculator calculator
        {
            get { return Locator.Resolve<MemoizedCalculator<AllocationScopeClosedSwagCalculator>>(); }
        }


        public AllocationScopeClosedSwagRollup(IProfile config)
            : base(config)
        {
        }
    }
}
