/*
 * Exposes the context manager's saved settings as string tokens. The first group of properties
 * reads and writes child entries of the "ContextManager" section of the user profile passed to the
 * constructor. The second group delegates to filter resolvers from ResolverManager, which are
 * built with the injected filter meta and load and save their own values. Every setter writes
 * straight through, so the class keeps no copy of any value.
 */
using ElviRa.Web.Config.Profile;
using ElviRa.Web.Filters;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Util
{
    public class ContextManagerSettings
    {
        private readonly IFilterMeta _filterMeta;
        private readonly Profile.IProfile _profile;

        public ContextManagerSettings(UserProfile profile, IFilterMeta filterMeta)
        {
            _filterMeta = filterMeta;
            // Only this sub-profile is kept, and each profile-backed token addresses a child entry
            // of it by key.
            _profile = profile["ContextManager"];
        }
        
        public string PrimaryScopeContextToken { get { return _profile["PrimaryScopeContext"].Value; } set { _profile["PrimaryScopeContext"].Value = value; } }

        public string AssetContextToken { get { return _profile["AssetContext"].Value; } set { _profile["AssetContext"].Value = value; } }

        public string AssetListContextToken { get { return _profile["AssetListContext"].Value; } set { _profile["AssetListContext"].Value = value; } }

        public string BubbleToken { get { return _profile["Bubble"].Value; } set { _profile["Bubble"].Value = value; } }
        
        /// <summary>
        /// This token is read-only here because no setter is exposed.
        /// </summary>
        public string CustomListContextOidToken { get { return _profile["CustomListContextOid"].Value; } }

        public string SingleLevelToken
        {
            // A resolver is requested on every get and set rather than held in a field, so the
            // value lives only in the resolver's storage.
            get { return ResolverManager.System.ContextTree.SingleLevel(_filterMeta).LoadValue();  }
            set { ResolverManager.System.ContextTree.SingleLevel(_filterMeta).SaveValue(value); }
        }

        /// <summary>
        /// Gives the resolver's default value rather than the saved one, and has no setter.
        /// </summary>
        public string SingleLevelDefaultToken { get { return ResolverManager.System.ContextTree.SingleLevel(_filterMeta).LoadDefaultValue();  } }

        public string ShowClosedToken
        {
            get { return ResolverManager.System.ContextTree.CheckClosed(_filterMeta).LoadValue(); }
            set { ResolverManager.System.ContextTree.CheckClosed(_filterMeta).SaveValue(value); }
        }

        public string ScopeLabelToken
        {
            // The scope label is stored through the context tree's Program resolver.
            get { return ResolverManager.System.ContextTree.Program(_filterMeta).LoadValue(); }
            set { ResolverManager.System.ContextTree.Program(_filterMeta).SaveValue(value); }
        }

        public string ScheduleToken
        {
            get { return ResolverManager.System.ContextTree.Schedule(_filterMeta).LoadValue(); }
            set { ResolverManager.System.ContextTree.Schedule(_filterMeta).SaveValue(value); }
        }

        public string PlanningTeamToken
        {
            // The planning tokens use the team and iteration filter resolvers instead of the
            // context tree.
            get { return ResolverManager.Planning.TeamCommon.Filter.Team(_filterMeta).LoadValue(); }
            set { ResolverManager.Planning.TeamCommon.Filter.Team(_filterMeta).SaveValue(value); }
        }

        public string PlanningIterationToken
        {
            get { return ResolverManager.Planning.IterationCommon.Filter.Iteration(_filterMeta).LoadValue(); }
            set { ResolverManager.Planning.IterationCommon.Filter.Iteration(_filterMeta).SaveValue(value); }
        }
    }
    
}
