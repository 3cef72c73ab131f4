/*
 * Renders one team member's row in the capacity planning grid, choosing each cell's content by the
 * runtime type of the column requested. The name cell builds a read-only asset and passes it to
 * the control manager, and timebox cells delegate to the CapacityRenderer. The report cell draws a
 * member load-trend icon, the alert cell flags members marked additional, and the action cell
 * offers removal when the membership resolver allows it. Everything the row uses is passed to the
 * constructor and kept in read-only fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Domain.CapacityPlanning;
using ElviRa.Localization;
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Models;

namespace ElviRa.Web.Gadgets {
    internal class CapacityPlanningMemberRow : IRow {

        private readonly CapacityPlan _plan;
        private readonly CapacityMember _member;
        private readonly CapacityTeam _team;
        private readonly CapacityRenderer _renderer;
        private readonly IScriptSite _scriptSite;
        private readonly ILocalizerResolver _localizer;
        private readonly string _gadgetId;
        private readonly CapacityMembershipUpdatabilityResolver _membershipUpdatabilityResolver;
        private readonly CapacityPlanBuilder.PlanIncludes _planIncludes;

        private readonly Oid _primaryScope;
        private readonly Oid _selectedTimebox;
        private readonly DateTime _startTimeboxBeginDate;
        private readonly DateTime _endTimeboxEndDate;

        private readonly IControlManager _controlManager;

        public CapacityPlanningMemberRow(
            CapacityMember member, 
            CapacityTeam team, 
            CapacityPlan plan, 
            CapacityPlanBuilder.PlanIncludes planIncludes, string gadgetId, 
            Oid primaryScope, 
            Oid selectedTimebox, 
            DateTime startTimeboxBeginDate, 
            DateTime endTimeboxEndDate, 
            CapacityRenderer renderer, 
            CapacityMembershipUpdatabilityResolver membershipUpdatabilityResolver, 
            IScriptSite scriptSite, 
            ILocalizerResolver localizer,
            IControlManager controlManager) {

            _renderer = renderer;
            _endTimeboxEndDate = endTimeboxEndDate;
            _startTimeboxBeginDate = startTimeboxBeginDate;
            _selectedTimebox = selectedTimebox;
            _primaryScope = primaryScope;
            _planIncludes = planIncludes;
            _plan = plan;
            _membershipUpdatabilityResolver = membershipUpdatabilityResolver;
            _gadgetId = gadgetId;
            _localizer = localizer;
            _scriptSite = scriptSite;
            _member = member;
            _team = team;
            _controlManager = controlManager;
        }

        /// <summary>
        /// Column types not matched below get a non-breaking-space placeholder. A fresh container
        /// is returned in every case, even the alert case where nothing is added to it.
        /// </summary>
        public IRenderable Content(IColumn column) {
            var container = new V1Container();
            
            if(column is CapacityPlanningNameColumn) {
                var standardAsset = new StandardAsset(_member.Id);
                // Only the attributes loaded here are set on this locally built asset: the name
                // always, and the inactive flag only when the asset type defines an inactive
                // attribute.
                standardAsset.LoadAttribute(standardAsset.AssetType.NameAttribute, _member.Name);
                IAttributeDefinition inactiveAttribute;
                if (Helper.GetInactiveAttributeDefinition(standardAsset.AssetType, out inactiveAttribute)) {
                    standardAsset.LoadAttribute(inactiveAttribute, _member.IsInactive);
                }

                container.AddControl(GetMemberIcon(_member));
                // ReadOnly mode keeps the member name non-editable in this grid.
                container.AddControl(_controlManager.GetRenderableControl(standardAsset.AssetType.NameAttribute,
                                                                          standardAsset,
                                                                          ControlInfo.RenderMode.ReadOnly, null, null));

            }
            else if(column is CapacityPlanningTimeboxColumn) {
                // The 'as' cast cannot yield null here because the 'is' test above already matched
                // this type.
                var timebox = (column as CapacityPlanningTimeboxColumn).Timebox;
                var capacityControl = _renderer.RenderCapacity(_team, _member, timebox);
                container.AddControl(capacityControl);
            }
            else if(column is CapacityPlanningReportIconColumn) {
                // Uses the member-specific parameter dictionary together with the member graph
                // container and tooltip, where team and total rows use their own containers.
                container.AddControl(new LoadTrendGraphIcon(GetMemberLoadParamters(), "CapacityPlanningMemberLoadTrendGraphContainer", _localizer.Resolve("Tooltip'CapacityPlanViewMemberLoad"), _scriptSite, _localizer));
            }
            else if (column is CapacityPlanningAdditionalTeamAlertColumn) {
                // Members not marked additional get an empty cell; the early return skips both the
                // span and the script.
                if(!_member.IsAdditional)
                    return container;
                // Combining team and member tokens keeps the id distinct when a member appears
                // under several teams, e.g. team token T and member token M give "T-M".
                var spanId = _team.Id.Token + "-" + _member.Id.Token;
                var memberIsAdditional = new V1Span { ID = spanId };
                container.AddControl(memberIsAdditional);
                // The four # placeholders line up with the four arguments that follow. The
                // $(function ...) wrapper defers the call until the document is ready.
                _scriptSite.RegisterScript(@"$(function() { V1Next.entryPoints.CapacityPlanning.initializeUnattachedMemberWarning(#, #, #, #, 'alert');});", _member.Id.Token, _team.Id.Token, spanId, _localizer.Resolve("Tooltip'CapacityPlanAdditionalTeam"));
            }
            else if(column is CapacityPlanningActionLinksColumn) {
                // Members the resolver does not allow to be removed get a blank cell instead of a
                // menu.
                if(_membershipUpdatabilityResolver.MayRemoveMemberFromTeam(_team, _member)) {
                    var actionMenu = new FluffyActionMenu(_scriptSite){ MenuButtonType = ButtonClass.ButtonType.gridrow};
                    // The remove action is the menu's default action only when the plan was built
                    // for active members only.
                    var isDefaultAction = _planIncludes == CapacityPlanBuilder.PlanIncludes.ActiveMembersOnly;
                    actionMenu.AddAction(new CapacityPlanRemoveTeamMemberAction(_localizer.Resolve("Capacity'Remove Member"), isDefaultAction, _team.Id.Token, _member.Id.Token, _gadgetId));
                    container.AddControl(actionMenu);
                }
                else {
                    container.AddControl("&nbsp;");
                }

            }
            else {
                container.AddControl("&nbsp;");
            }

            return container;
        }

        /// <summary>
        /// Resolves the icon service through the service locator on each call and requests the
        /// generic "Member" icon labelled with the member's name.
        /// </summary>
        private IRenderable GetMemberIcon(CapacityMember member) {
            var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIcon("Member", null, null, member.Name);
        }

        /// <summary>
        /// Packs the member and team ids, the member name, scope and date range into the
        /// member-load graph parameters. The start and end timeboxes are the plan's first and last,
        /// so First() throws if the plan has no timeboxes.
        /// </summary>
        private IDictionary GetMemberLoadParamters() {
            var parameters = new MemberLoadGraphParameters();
            parameters.Scope = _primaryScope;
            parameters.SelectedTimebox = _selectedTimebox;
            parameters.Member = _member.Id;
            parameters.MemberName = _member.Name;
            parameters.Team = _team.Id;
            parameters.StartTimeboxBeginDate = _startTimeboxBeginDate;
            parameters.EndTimeboxEndDate = _endTimeboxEndDate;
            parameters.StartTimebox = _plan.Timeboxes.First().Oid;
            parameters.EndTimebox = _plan.Timeboxes.Last().Oid;
            return parameters.ToDictionary();
        }

        public bool IsClosed {
            get { return false; }
        }

        public bool IsDragable {
            get { return false; }
        }

        /// <summary>
        /// The member token alone identifies the row, whereas the alert span id above also includes
        /// the team token.
        /// </summary>
        public string UniqueID {
            get { return _member.Id.Token; }
        }

        public string Type {
            get { return "Member"; }
        }

        public string RowClass {
            get { return null; }
        }

        public bool HasChildren {
            get { return false; }
        }
    }
}
