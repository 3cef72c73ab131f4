/*
 * Picks the gadget path for the epic breakdown tree, choosing the classic list only when the
 * feature toggle and the user's setting are both on.
 */
using ElviRa.Web.Config;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.DomainServices
{
    public class ResolveEpicTreeGadgetPath : IResolveEpicTreeGadgetPath
    {
        private readonly IUserSettingsService _userSettingsService;
        private readonly IUrlHelper _mvcUrlHelper;
        private ElviRa.Utility.IProvideConfigurationData _appconfig;
        private readonly FeatureToggles _features;

        public ResolveEpicTreeGadgetPath(IUserSettingsService userSettingsService, IUrlHelper mvcUrlHelper, ElviRa.Utility.IProvideConfigurationData appConfig, FeatureToggles features)
        {
            _userSettingsService = userSettingsService;
            _mvcUrlHelper = mvcUrlHelper;
            _appconfig = appConfig;
            _features = features;
        }

        public string GetPath(string epicTreeContext)
        {
            bool useClassicTree = _features.IsClassicPortfolioTreeEnabled && _userSettingsService.UseClassicEpicTree;
            // For context Portfolio with either flag off, the result is
            // //Gadgets/Portfolio/EpicBreakdownListNew. With both flags on, the New suffix is
            // dropped.
            return useClassicTree
                ? "//Gadgets/" + epicTreeContext + "/EpicBreakdownList"
                : "//Gadgets/" + epicTreeContext + "/EpicBreakdownListNew";
        }
    }
}
