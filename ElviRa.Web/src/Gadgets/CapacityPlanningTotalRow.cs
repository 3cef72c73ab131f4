/*
 * Renders the grid's total row across all teams: a caller-supplied title, the plan's overall total
 * for each timebox, and a total load-trend icon. Unlike team rows it offers no actions and has no
 * children. Its constant UniqueID and Type of "Total" set it apart from team and member rows,
 * which use asset tokens and type names.
 */
using System;
using System.Collections;
using System.Linq;
using ElviRa.Domain.CapacityPlanning;
using ElviRa.Localization;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Util;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Gadgets {
    public class CapacityPlanningTotalRow : IRow {

        private readonly CapacityPlan _plan;
        private readonly Oid _primaryScope;
        private readonly Oid _selectedTimebox;
        private readonly DateTime _startTimeboxBeginDate;
        private readonly DateTime _endTimeboxEndDate;
        private readonly ILocalizerResolver _localizer;
        private readonly IScriptSite _scriptSite;
        private readonly string _titleText;

        public CapacityPlanningTotalRow(string titleText, CapacityPlan plan, Oid primaryScope, Oid selectedTimebox, DateTime startTimeboxBeginDate, DateTime endTimeboxEndDate, ILocalizerResolver localizer, IScriptSite scriptSite) {
            _titleText = titleText;
            _plan = plan;
            _primaryScope = primaryScope;
            _selectedTimebox = selectedTimebox;
            _startTimeboxBeginDate = startTimeboxBeginDate;
            _endTimeboxEndDate = endTimeboxEndDate;
            _localizer = localizer;
            _scriptSite = scriptSite;
        }

        public IRenderable Content(IColumn column) {
            var container = new V1Container();
            if(column is CapacityPlanningNameColumn) {
                container.AddControl(_titleText);
            }
            else if(column is CapacityPlanningTimeboxColumn) {
                var timebox = (column as CapacityPlanningTimeboxColumn).Timebox;
                // Uses the plan-wide overload that takes no team. A null total shows as a
                // non-breaking space; other values use the same AssetFormatter formatting as team
                // totals.
                var total = _plan.GetCapacityTotalFor(timebox);
                var formatted = (total == null) ? "&nbsp;" : new AssetFormatter().FormatNumeric(total.Value);
                container.AddControl(formatted);
            }
            else if (column is CapacityPlanningReportIconColumn) {
                container.AddControl(new LoadTrendGraphIcon(GetTotalLoadParamters(), "CapacityPlanningTotalLoadTrendGraphContainer", _localizer.Resolve("Tooltip'CapacityPlanViewTotalLoad"), _scriptSite, _localizer));
            }
            else {
                container.AddControl("&nbsp;");
            }
            return container;
        }

        /// <summary>
        /// Carries scope, selected timebox and date range but no team or member, unlike the team
        /// and member graph parameters. The first and last timeboxes come from the plan, and
        /// First() throws on an empty sequence.
        /// </summary>
        private IDictionary GetTotalLoadParamters() {
            var parameters = new TotalLoadGraphParameters();
            parameters.Scope = _primaryScope;
            parameters.SelectedTimebox = _selectedTimebox;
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
            get { return "Total"; }
        }

        public string Type {
            get { return "Total"; }
        }

        public string RowClass {
            get { return "capacityTotal"; }
        }

        public bool HasChildren
        {
            get { return false; }
        }
    }
}
