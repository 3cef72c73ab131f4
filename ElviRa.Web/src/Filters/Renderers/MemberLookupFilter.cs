/*
 * Specializes the asset lookup filter for members. It keeps its own typed configuration for the
 * member options and extends the base script configuration with a showMyself flag. Rendering
 * otherwise follows LookupFilter.CreateControl, which calls the overridden GenerateScriptConfig.
 */
using System.Collections.Generic;
using ElviRa.Web.Util.Filters.Renderers;

namespace ElviRa.Web.Filters.Renderers
{
    public class MemberLookupFilter : LookupFilter, IClientMemberLookupFilterRenderer, IClientControlFilterRenderer, IClientDirectSelectionFilter
    {
        /// <summary>
        /// The same configuration object is passed to the base. This field keeps it typed as
        /// MemberConfiguration, so the member-only options can be read.
        /// </summary>
        private readonly LookupFilterConfiguration.MemberConfiguration _configuration;

        public MemberLookupFilter(IFilterMeta filterMeta, LookupFilterConfiguration.MemberConfiguration configuration)
            : base(filterMeta, configuration)
        {
            _configuration = configuration;
        }

        public bool ShowMyself { get { return _configuration.ShowMyself; } }

        public bool ShouldNotRefreshBoardOnApplyFilter { get { return _configuration.ShouldNotRefreshBoardOnApplyFilter; } }

        public string CallbackFunctionOnApplyFilter { get { return _configuration.CallbackFunctionOnApplyFilter; } }

        protected override IDictionary<string, object> GenerateScriptConfig(IFilterResolver resolver, string inputID, string divID, string uiInputID, object currentSelection)
        {
            // The base builds the full dictionary first. The indexer then adds showMyself, and
            // would overwrite that key if it were already present.
            var conf = base.GenerateScriptConfig(resolver, inputID, divID, uiInputID, currentSelection);
            conf["showMyself"] = _configuration.ShowMyself;
            return conf;
        }
    }
}
