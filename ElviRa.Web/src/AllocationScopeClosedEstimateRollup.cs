/*
 * Closed-estimate rollup column for allocation scopes. The base class does all rendering; this
 * class only picks the memoized scope calculator.
 */
using ElviRa.Profile;
using ElviRa.ServiceLocator;

namespace ElviRa.Web
{
    public class AllocationScopeClosedEstimateRollup : AllocationClosedEstimateRollupBase
    {

        protected override CustomColumnCalculator calculator
        {
            get { return Locator.Resolve<MemoizedCalculator<AllocationScopeClosedEstimateCalculator>>(); }
        }


        public AllocationScopeClosedEstimateRollup(IProfile config)
            : base(config)
        {
        }
    }
}
