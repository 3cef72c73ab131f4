/*
 * Base gadget for capacity plan grids that page across a window of five timeboxes. Info builds
 * everything once per instance: it turns the "Offset" and delta "Page" parameters into a timebox
 * window and records whether that window is at the beginning or end. It then reads the filters and
 * member overrides, builds the plan through GetPlanBuilder, derives rights resolvers and passes
 * all of it to the subclass CreateGridInfo. CreatePager reads _atBeginning and _atEnd, which only
 * Info sets, so Info must be read before the pager is built.
 */
using System.Collections;
using ElviRa.Domain.CapacityPlanning;
using ElviRa.Localization;
using ElviRa.Meta;
using ElviRa.Web.Controls;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Filters;
using ElviRa.Web.Injection;

namespace ElviRa.Web.Gadgets
{
    public abstract class CapacityPlanGridGadgetBase : GenericGridGadget, INeedMetaModel, INeedSecurityProvider, INeedFilterMeta, INeedAssetSaver, INeedOperationExecutor, INeedControlManager
    {
        /// <summary>
        /// Number of timebox columns shown at once; the pager's page step is this value minus one.
        /// </summary>
        const int TimeboxWindowSize = 5;

        /// <summary>
        /// Both flags are set only as a side effect of building Info.
        /// </summary>
        bool _atBeginning;
        bool _atEnd;

        IGridInfo _info;

        public IMetaModel MetaModel { protected get; set; }

        public ISecurityProvider SecurityProvider { private get; set; }

        public IAssetSaver AssetSaver { private get; set; }

        public IServicesOperationExecutor OperationExecutor { private get; set; }

        public IControlManager ControlManager { protected get; set; }

        protected override IGridInfo Info
        {
            get
            {
                if (_info == null)
                {
                    var primaryScopeContext = ContextManager.PrimaryScopeContext;
                    const int startingOffset = 0;
                    // "Offset" carries over between requests, while "Page" is a one-time delta.
                    // For example, Offset 5 and Page -4 give timeboxOffset 1. The offset saved
                    // back is the retriever's ActualOffset, not the value requested.
                    var oldOffset = Parameters.Contains("Offset") ? (int)Parameters["Offset"] : 0;
                    var pageChange = 0;
                    if (Parameters.Contains("Page"))  // first time in, "Page" is missing.
                    {
                        pageChange = (int)Parameters["Page"]; //Page is a delta value, i.e. -2 to go back two pages
                        // Removing it keeps a later request from applying the same delta again.
                        Parameters.Remove("Page");
                    }
                    var timeboxOffset = startingOffset + oldOffset + pageChange;
                    var timeboxRetriever = new CapacityPlanTimeboxRetriever(primaryScopeContext, MetaModel.LocalNow, TimeboxWindowSize, timeboxOffset, DataRetriever, MetaModel);
                    _atBeginning = timeboxRetriever.AtBeginning;
                    _atEnd = timeboxRetriever.AtEnd;
                    Parameters["Offset"] = timeboxRetriever.ActualOffset;

                    var memberOverride = GetAndUpdateMemberOverride(Parameters);
                    var memberGroupOid = GetMemberGroupFilterOid();
                    var includes = GetPlanIncludes();

                    var planBuilder = GetPlanBuilder(primaryScopeContext, timeboxRetriever);

                    var plan = planBuilder.BuildPlan(memberOverride, memberGroupOid, includes);

                    // Rights are computed once for the primary scope and shared by the capacity
                    // and membership resolvers.
                    var effectiveRights = SecurityProvider.GetEffectiveRights(primaryScopeContext);

                    var capacityUpdatabilityResolver = new CapacityUpdatabilityResolver(effectiveRights);

                    var renderer = new CapacityRenderer(primaryScopeContext, plan, capacityUpdatabilityResolver, UpdaterSite, Localizer, ScriptSite);

                    var membershipUpdatabilityResolver = new CapacityMembershipUpdatabilityResolver(
                        SecurityProvider.CurrentPrivileges, effectiveRights);

                    _info = CreateGridInfo(includes, plan, renderer, membershipUpdatabilityResolver, primaryScopeContext);
                }
                return _info;
            }
        }

        protected virtual CapacityPlanBuilder GetPlanBuilder(Oid primaryScopeContext, CapacityPlanTimeboxRetriever timeboxRetriever)
        {
            return new CapacityPlanBuilder(DataRetriever, primaryScopeContext, MetaModel, timeboxRetriever);
        }

        CapacityPlanBuilder.PlanIncludes GetPlanIncludes()
        {
            var showAll = false;
            // An empty filter value or "-" means the filter is unset and showAll stays false; an
            // unparsable value also leaves it false, because TryParse writes false on failure.
            var showAllResolver = FilterMeta.GetResolver("Planning/IterationPlanning/CapacityList/Filter/ShowAll");
            var currentShowAllFilterValue = showAllResolver.LoadCurrentValue();
            if (!string.IsNullOrEmpty(currentShowAllFilterValue) && currentShowAllFilterValue != "-")
            {
                bool.TryParse(currentShowAllFilterValue, out showAll);
            }

            return
                showAll ?
                CapacityPlanBuilder.PlanIncludes.AllContributingMembers :
                CapacityPlanBuilder.PlanIncludes.ActiveMembersOnly;
        }

        OidCollection GetMemberGroupFilterOid()
        {
            // Returns null when no member group filter is set; otherwise the filter value is
            // parsed into an OidCollection.
            OidCollection memberGroupOid = null;
            var memberGroupFilterResolver = FilterMeta.GetResolver("Planning/IterationPlanning/CapacityList/Filter/MemberGroup");
            var currentMemberGroup = memberGroupFilterResolver.LoadCurrentValue();
            if (!string.IsNullOrEmpty(currentMemberGroup) && currentMemberGroup != "-")
            {
                memberGroupOid = new OidCollection(currentMemberGroup, MetaModel);
            }
            return memberGroupOid;
        }

        CapacityPlanTeamMemberOverride GetAndUpdateMemberOverride(IDictionary parameters)
        {
            var helper = new CapacityOverrideHelper();
            // A missing "CapacityPlanTeamMemberOverrides" parameter gives an empty override,
            // because Deserialize accepts null.
            return helper.Deserialize((IDictionary)parameters["CapacityPlanTeamMemberOverrides"], MetaModel);
        }

        public override OrderBase.OrderTerm RankOrder
        {
            // Every read throws NotSupportedException.
            get { throw new System.NotSupportedException(); }
        }

        protected abstract IGridInfo CreateGridInfo(CapacityPlanBuilder.PlanIncludes planIncludes, CapacityPlan plan, CapacityRenderer renderer, CapacityMembershipUpdatabilityResolver membershipUpdatabilityResolver, Oid primaryScope);

        protected override bool ShowExportLink
        {
            get { return false; }
        }

        protected override bool ShowingEditableFields
        {
            get
            {
                return true;
            }
        }

        protected override string TopLevelRowID
        {
            get
            {
                return "*";
            }
        }

        protected override string ApplyJavascriptFunction
        {
            get
            {
                return "V1.Gadgets.Grid.ApplyCapacityChanges";
            }
        }

        protected override IRenderable CreatePager(IGridInfo gridInfo, bool hasRows)
        {
            // The pager is returned only when there are rows and at least one direction is open;
            // otherwise the result is null.
            if (hasRows && (!_atEnd || !_atBeginning)) // Show it if there are more pages.
            {
                return new CapacityGridPager(_atBeginning, _atEnd, TimeboxWindowSize, Localizer.Resolve("CapacityPlan'BackOnePage"), Localizer.Resolve("CapacityPlan'BackOneItem"), Localizer.Resolve("CapacityPlan'ForwardOnePage"), Localizer.Resolve("CapacityPlan'ForwardOneItem"), ScriptSite);
            }
            return null;
        }
    }
}
