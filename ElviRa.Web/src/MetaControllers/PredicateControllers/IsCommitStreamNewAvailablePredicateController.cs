/*
 * True only when the CommitStream feature is visible and both configuration flags hold; the flags
 * are read once per instance, and IsCommitStreamEnabled defaults to true when unset.
 */
using ElviRa.Web.Config;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class IsCommitStreamNewAvailablePredicateController : IPredicateController
    {
        private readonly bool _isCommitStreamAvailable = Utility.Configuration.GetBool("IsCommitStreamEnabled", true);
        private readonly bool _isPlatformCommitStreamAvailable = AppSettings.Platform.CommitStream.Enabled;

        public bool Evaluate()
        {
            return VisibilityExtensions.IsFeatureVisible("CommitStream") && _isCommitStreamAvailable && _isPlatformCommitStreamAvailable;
        }
    }
}
