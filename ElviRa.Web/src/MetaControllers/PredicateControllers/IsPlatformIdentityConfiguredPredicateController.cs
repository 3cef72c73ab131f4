/*
 * True only when the federated auth module is enabled and AppSettings.PlatformApiUrl has a value.
 */
using ElviRa.Web.Config;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class IsPlatformIdentityConfiguredPredicateController : IPredicateController
    {
        public bool Evaluate()
        {
            return Security.IsFederatedAuthModuleEnabled && AppSettings.PlatformApiUrl.HasValue;
        }
    }
}
