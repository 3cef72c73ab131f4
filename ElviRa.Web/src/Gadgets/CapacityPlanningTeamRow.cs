/*
 * Renders a team's header row in the capacity planning grid and serves as the base for the
 * by-member total row, which overrides its virtual hooks. Content picks a cell by column type:
 * team icon and encoded name, the plan's team total per timebox, a team load-trend icon, or an
 * add-member menu built from the plan's potential members. Subclasses change behaviour only
 * through the protected virtual members and the protected Localizer.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using ElviRa.Domain.CapacityPlanning;
using ElviRa.Localization;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    internal class CapacityPlanningTeamRow : IRow {

        private readonly CapacityPlan _plan;
        private readonly Oid _primaryScope;
        private readonly Oid _selectedTimebox;
        private readonly DateTime _startTimeboxBeginDate;
        private readonly DateTime _endTimeboxEndDate;
        private readonly CapacityTeam _team;
        /// <summary>
        /// Protected, unlike the other fields, so subclasses can resolve their own titles and
        /// tooltips.
        /// </summary>
        protected readonly ILocalizerResolver Localizer;
        private readonly IScriptSite _scriptSite;
        private readonly String _gadgetId;
        private readonly CapacityMembershipUpdatabilityResolver _membershipUpdatabilityResolver;
        
        public CapacityPlanningTeamRow(CapacityTeam team, string gadgetId, CapacityPlan plan, Oid primaryScope, Oid selectedTimebox, DateTime startTimeboxBeginDate, DateTime endTimeboxEndDate, CapacityMembershipUpdatabilityResolver membershipUpdatabilityResolver, ILocalizerResolver localizer, IScriptSite scriptSite) {
            _plan = plan;
            _primaryScope = primaryScope;
            _selectedTimebox = selectedTimebox;
            _startTimeboxBeginDate = startTimeboxBeginDate;
            _endTimeboxEndDate = endTimeboxEndDate;
            _membershipUpdatabilityResolver = membershipUpdatabilityResolver;
            _gadgetId = gadgetId;
            _scriptSite = scriptSite;
            _team = team;
            Localizer = localizer;
        }

        /// <summary>
        /// Column types not matched below, such as the additional-team alert column, get a
        /// non-breaking space.
        /// </summary>
        public IRenderable Content(IColumn column) {
            var container = new V1Container();
            if(column is CapacityPlanningNameColumn) {
                container.AddControl(GetTeamIcon(_team));
                container.AddControl(GetTeamDisplayName(_team));
            }
            else if(column is CapacityPlanningTimeboxColumn) {
                var timebox = (column as CapacityPlanningTimeboxColumn).Timebox;
                // A null total renders as a non-breaking space rather than zero. Non-null totals
                // go through AssetFormatter, the same formatter the editable member textboxes use.
                var total = _plan.GetCapacityTotalFor(_team, timebox);
                var formatted = (total == null) ? "&nbsp;" : new AssetFormatter().FormatNumeric(total.Value);
                container.AddControl(formatted);
            }
            else if(column is CapacityPlanningReportIconColumn) {
                container.AddControl(new LoadTrendGraphIcon(GetTeamLoadParameters(), GetMemberLoadTrendEntity(), GetLoadTrendTooltip(), _scriptSite, Localizer));
            }
            else if(column is CapacityPlanningActionLinksColumn) {
                container.AddControl(CreateAddMemberMenu());
            }
            else {
                container.AddControl("&nbsp;");
            }
            return container;
        }

        /// <summary>
        /// Builds a quick-action menu labelled Add Member with one action per potential member,
        /// each enabled only if the resolver allows adding that member. The whole menu is disabled
        /// when no member is selectable. When there are no potential members at all, the menu gets
        /// a single disabled placeholder action.
        /// </summary>
        protected virtual IRenderable CreateAddMemberMenu() {
            var actionMenu = new FluffyActionMenu(_scriptSite){ MenuButtonType = ButtonClass.ButtonType.gridrow};
            actionMenu.SetQuickActionDisplay(Localizer.Resolve("Capacity'Add Member"), true);
            if (_plan.GetPotentialMembersForTeam(_team).Count > 0) {
                var someMembersAreSelectable = false;
                foreach (var member in _plan.GetPotentialMembersForTeam(_team)) {
                    var selectable = _membershipUpdatabilityResolver.MayAddMemberToTeam(_team, member);
                    if (selectable) {
                        someMembersAreSelectable = true;
                    }
                    // Passes this row's UniqueID and AutoExpandRow along with the team and member
                    // tokens; the by-member subclass makes AutoExpandRow false.
                    actionMenu.AddAction(new CapacityPlanAddTeamMemberAction(member.Name, selectable, _team.Id.Token, member.Id.Token, _gadgetId, UniqueID, AutoExpandRow));
                }

                if (!someMembersAreSelectable) {
                    actionMenu.IsDisabled = true;
                }
            } else {
                actionMenu.IsDisabled = true;
                actionMenu.AddAction(new DisabledAction(Localizer.Resolve("Capacity'Add Member"), false));
            }

            return actionMenu;
        }

        protected virtual string GetMemberLoadTrendEntity() {
            return "CapacityPlanningTeamLoadTrendGraphContainer";
        }

        protected virtual string GetLoadTrendTooltip() {
            return Localizer.Resolve("Tooltip'CapacityPlanViewTeamLoad");
        }

        protected virtual IRenderable GetTeamIcon(CapacityTeam team) {
            var assetIconService = Locator.Resolve<IAssetIconService>();
            return assetIconService.GetAssetIcon("Team", null, null, team.Name);
        }

        /// <summary>
        /// Encoding is needed because strings added to containers are emitted as markup, which the
        /// "&amp;nbsp;" placeholders rely on. Inactive teams get a span with the "disabledname"
        /// class; active teams get a plain container.
        /// </summary>
        private IRenderable GetTeamDisplayName(CapacityTeam team) {
            var unencodedName = GetTeamName(team);
            var encodedName = HttpUtility.HtmlEncode(unencodedName);

            return team.IsInactive
                       ? new V1Span("disabledname") { encodedName }
                       : new V1Container { encodedName };
        }

        /// <summary>
        /// Uses GetTeamName, so a NoneCapacityTeam sends its localized name and the by-member
        /// subclass sends the total title. The start and end timeboxes are the plan's first and
        /// last, so First() throws on an empty timebox list.
        /// </summary>
        private IDictionary GetTeamLoadParameters() {
            var parameters = new TeamLoadGraphParameters();
            parameters.Scope = _primaryScope;
            parameters.SelectedTimebox = _selectedTimebox;
            parameters.TeamName = GetTeamName(_team);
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

        public string UniqueID {
            get { return _team.Id.Token; }
        }

        public string Type {
            get { return "Team"; }
        }

        public string RowClass {
            get { return "capacityTeam"; }
        }

        protected virtual bool AutoExpandRow {
            get { return true; }
        }

        /// <summary>
        /// Reads the _team field rather than the argument; every call shown passes _team. For a
        /// NoneCapacityTeam, Name is used as a localization key and resolved.
        /// </summary>
        protected virtual string GetTeamName(CapacityTeam team) {
            if (!(_team is NoneCapacityTeam))
                return _team.Name;

            return Localizer.Resolve(_team.Name);
        }

        /// <summary>
        /// True only when the plan lists at least one member for this team.
        /// </summary>
        public virtual bool HasChildren {
            get { return _plan.GetMembersForTeam(_team).Count > 0; }
        }
    }
}
