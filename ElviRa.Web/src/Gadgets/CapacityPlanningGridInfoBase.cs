/*
 * Shared IGridInfo for capacity plan grids. It holds the plan and rendering dependencies the
 * gadget passes in, builds columns from the plan's timeboxes and builds rows from the subclass
 * hooks. Columns and Rows are computed on first read and cached, while child rows are rebuilt on
 * every GetChildren call. Sorting is not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Domain.CapacityPlanning;
using ElviRa.Localization;
using ElviRa.Web.Controls;
using ElviRa.Web.ControlManager;

namespace ElviRa.Web.Gadgets
{
    public abstract class CapacityPlanningGridInfoBase : IGridInfo
    {
        protected readonly CapacityPlan Plan;
        protected readonly CapacityRenderer Renderer;
        protected readonly ILocalizerResolver Localizer;
        protected readonly IScriptSite ScriptSite;
        protected readonly string GadgetId;
        protected readonly CapacityMembershipUpdatabilityResolver MembershipUpdatabilityResolver;
        protected readonly CapacityPlanBuilder.PlanIncludes PlanIncludes;
        protected readonly Oid PrimaryScope;
        protected readonly IControlManager ControlManager;

        IColumn[] _columns;
        IRow[] _rows;

        protected abstract IRow CreateTotalRow();
        protected abstract IRow[] CreateTopLevelRows();
        protected abstract IRow[] CreateChildRows(string expandedRowID);

        protected CapacityPlanningGridInfoBase(
            CapacityPlan plan,
            CapacityPlanBuilder.PlanIncludes planIncludes,
            string gadgetId,
            Oid primaryScopeOid,
            CapacityRenderer renderer,
            CapacityMembershipUpdatabilityResolver membershipUpdatabilityResolver,
            ILocalizerResolver localizer,
            IScriptSite scriptSite,
            IControlManager controlManager)
        {
            Plan = plan;
            PlanIncludes = planIncludes;
            MembershipUpdatabilityResolver = membershipUpdatabilityResolver;
            GadgetId = gadgetId;
            ScriptSite = scriptSite;
            Renderer = renderer;
            Localizer = localizer;
            PrimaryScope = primaryScopeOid;
            ControlManager = controlManager;
        }

        public IColumn[] Columns
        {
            get
            {
                if (_columns == null)
                {
                    // Column order is the name column, one column per timebox in Plan.Timeboxes
                    // order, then report icon, additional team alert and action links; 5 timeboxes
                    // give 8 columns.
                    var columns = new List<IColumn> { new CapacityPlanningNameColumn() };
                    foreach (var timebox in Plan.Timeboxes)
                    {
                        columns.Add(new CapacityPlanningTimeboxColumn(timebox));
                    }
                    columns.Add(new CapacityPlanningReportIconColumn());
                    columns.Add(new CapacityPlanningAdditionalTeamAlertColumn());
                    columns.Add(new CapacityPlanningActionLinksColumn());
                    _columns = columns.ToArray();
                }
                return _columns;
            }
        }

        public IRow[] Rows
        {
            get
            {
                if (_rows == null)
                {
                    var rows = new List<IRow>();
                    // A null total row is left out, so Rows may start with a top-level row; when
                    // present, the total row is always first.
                    var totalRow = CreateTotalRow();
                    if (totalRow != null)
                    {
                        rows.Add(totalRow);
                    }
                    rows.AddRange(CreateTopLevelRows());
                    _rows = rows.ToArray();
                }
                return _rows;
            }
        }

        /// <summary>
        /// TotalAvailable and Start are fixed whatever the plan holds, and Size is the number of
        /// timeboxes, not the number of rows.
        /// </summary>
        public int TotalAvailable { get { return Int32.MaxValue; } }
        public int Start { get { return 0; } }
        public int Size { get { return Plan.Timeboxes.Count; } }

        public IRow[] GetChildren(string expandedRowID)
        {
            // Each call copies the subclass result into a new array, and any exception from
            // CreateChildRows passes through.
            var childRows = new List<IRow>();
            childRows.AddRange(CreateChildRows(expandedRowID));
            return childRows.ToArray();
        }


        public OrderBase.OrderTerm RankOrder
        {
            get { return null; }
        }

        public void Sort(string columnname, Order order)
        {
            // Every call throws NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
