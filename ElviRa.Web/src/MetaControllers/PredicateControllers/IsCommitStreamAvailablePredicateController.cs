/*
 * True when the CommitStream feature is visible and the global CommitStream config marks itself as
 * available.
 */
using ElviRa.Integrations.CommitStream;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class IsCommitStreamAvailablePredicateController : IPredicateController
    {
        private readonly ICommitStreamConfigStorage _commitStreamConfigStorage;

        public IsCommitStreamAvailablePredicateController(ICommitStreamConfigStorage commitStreamConfigStorage)
        {
            _commitStreamConfigStorage = commitStreamConfigStorage;
        }

        public bool Evaluate()
        {
            // Because && short-circuits, the config storage is only queried once the feature check
            // passes.
            return IsCommitStreamEnabled() && _commitStreamConfigStorage.GetGlobalConfig().available;
        }

        private bool IsCommitStreamEnabled()
        {
            return VisibilityExtensions.IsFeatureVisible("CommitStream");
        }
    }
}
