/*
 * Gives the open-estimate rollup base its column calculator, resolved from the service locator on
 * each access as the memoizing wrapper around AllocationStrategicThemeOpenSwagCalculator, which
 * caches results per asset.
 */
using ElviRa.Domain.Enumerations;
using ElviRa.Profile;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.DataServices;
using ElviRa.Web.Util;
using Container=ElviRa.ServiceLocator.Locator;

namespace ElviRa.Web
{
    public class AllocationStrategicThemeOpenSwagRollupWithNotifier : AllocationOpenEstimateRollupWithNotifierBase
    {
        protected override CustomColumnCalculator calculator
        {
            get { return ElviRa.ServiceLocator.Locator.Resolve<MemoizedCalculator<AllocationStrategicThemeOpenSwagCalculator>>(); }
        }

        public AllocationStrategicThemeOpenSwagRollupWithNotifier(IProfile config) : base(config) { }
    }
}
