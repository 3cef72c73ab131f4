/*
 * Returns the IsLegacyProjectWorkspaceEnabled toggle from the FeatureToggles instance supplied at
 * construction. Each evaluation reads the property again; nothing is cached here.
 */
using ElviRa.Web.Config;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class IsLegacyProjectWorkspaceEnabledPredicateController:IPredicateController
    {
        private readonly FeatureToggles _featureToggles;

        public IsLegacyProjectWorkspaceEnabledPredicateController(FeatureToggles featureToggles)
        {
            _featureToggles = featureToggles;
        }

        public bool Evaluate()
        {
            return _featureToggles.IsLegacyProjectWorkspaceEnabled;
        }
    }
}
