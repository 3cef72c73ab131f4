/*
 * Builds the rows of a timesheet from effort entries. Each entry is read into a flat record of its
 * work item, its parent primary work item and its day. The records are grouped twice, so that each
 * work item ends up with its effort totals per day, and each group becomes a view model. Items
 * with a parent become children, and a parent row is built from their data unless the parent
 * logged effort itself; top-level rows then collect their children by matching parentOidToken. The
 * assets are read a second time to sum the known effort per day, and when that sum differs from
 * the caller's day totals, an unknown row holds the difference.
 */
namespace ElviRa.Web.ModelBuilders.Timesheets
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Timesheets;
    using ElviRa.Web.Util;

    /// <summary>
    /// Collapses effort entries into one row per work item, nested under its parent primary work
    /// item, plus an "unknown" row for effort that matches no known item.
    /// </summary>
    public class CollapseTimesheetWorkitemEffortValues : ICollapseTimesheetWorkitemEffortValues
    {
        /// <summary>
        /// Resolves the unknown label. It serves as the default Name of an entry with no work item
        /// and as the name of the unknown row built at the end.
        /// </summary>
        private readonly ILocalizer _localizer;
        /// <summary>
        /// Builds the detail and hover paths from oid tokens for every row. This includes the
        /// synthetic parent rows and the unknown row, which passes the null oid's token.
        /// </summary>
        private readonly IUrlResolver _urlResolver;

        /// <summary>
        /// Both dependencies are stored as given and used only inside CollapseWorkitems. The class
        /// keeps no other state, so each call starts from new, empty dictionaries and lists.
        /// </summary>
        public CollapseTimesheetWorkitemEffortValues(ILocalizer localizer, IUrlResolver urlResolver)
        {
            this._localizer = localizer;
            this._urlResolver = urlResolver;
        }

        /// <summary>
        /// actualTotalsByDay should hold every day's total effort; the part not covered by known
        /// work items on or after timesheetBeginDate goes into the unknown row.
        /// </summary>
        public IEnumerable<TimesheetWorkitemViewModel> CollapseWorkitems(IEnumerable<Asset> assets, DateTime timesheetBeginDate, Dictionary<DateTime, double> actualTotalsByDay)
        {
            // Keyed by oid token, so each top-level row appears once even when several grouped
            // entries share an item.
            var parents = new Dictionary<string, TimesheetWorkitemViewModel>();
            // Parents built from their children's data; they only join the result if the parent
            // has no effort row of its own.
            var parentsContinuingAsChildren = new Dictionary<string, TimesheetWorkitemViewModel>();
            // A flat list of every row that has a parent, across all parents. Each top-level row
            // later picks its own children out of it by parentOidToken. An item appears here once
            // for each group it forms.
            var children = new List<TimesheetWorkitemViewModel>();

            // The first grouping sums effort per item and day, for example 2.0 and 1.5 on the same
            // day giving 3.5; the second gathers those day totals into one group per item.
            var data = assets.Select(asset => new
                                                  {
                                                      Number = asset.GetAttributeValueOrDefault<string>("Workitem.Number"),
                                                      Name = asset.GetAttributeValueOrDefault<string>("Workitem.Name", this._localizer.Resolve("TimeSheet'Label'Unknown")),
                                                      Oid = asset.GetAttributeValueOrDefault<Oid>("Workitem", Oid.Null),
                                                      Scope = asset.GetAttributeValueOrDefault<Oid>("Workitem.Scope", Oid.Null),
                                                      ToDo = asset.GetAttributeValueOrDefault<double?>("Workitem.ToDo"),
                                                      AssetType = asset.GetAttributeValueOrDefault<IAssetType>("Workitem.AssetType"),
                                                      IsClosed = (bool)asset.GetAttributeValue("Workitem.IsClosed"),
                                                      IsDeleted = (bool)asset.GetAttributeValue("Workitem.IsDeleted"),
                                                      IsReadOnly = (bool)asset.GetAttributeValue("Workitem.IsReadOnly"),
                                                      Day = ((DateTime)asset.GetAttributeValue("Date")).Date,
                                                      Value = asset.GetAttributeValue("Value"),
                                                      ParentOid = asset.GetAttributeValueOrDefault<Oid>("Workitem.Parent:PrimaryWorkitem", Oid.Null),
                                                      ParentName = asset.GetAttributeValueOrDefault<string>("Workitem.Parent:PrimaryWorkitem.Name"),
                                                      ParentNumber = asset.GetAttributeValueOrDefault<string>("Workitem.Parent:PrimaryWorkitem.Number"),
                                                      ParentAssetType = asset.GetAttributeValueOrDefault<IAssetType>("Workitem.Parent:PrimaryWorkitem.AssetType"),
                                                      ParentScopeOid = asset.GetAttributeValueOrDefault<Oid>("Workitem.Parent:PrimaryWorkitem.Scope", Oid.Null),
                                                      ParentToDo = asset.GetAttributeValueOrDefault<double?>("Workitem.Parent:PrimaryWorkitem.ToDo"),
                                                      ParentIsClosed = (bool)asset.GetAttributeValue("Workitem.Parent:PrimaryWorkitem.IsClosed"),
                                                      ParentIsDeleted = (bool)asset.GetAttributeValue("Workitem.Parent:PrimaryWorkitem.IsDeleted"),
                                                      ParentIsReadOnly = (bool)asset.GetAttributeValue("Workitem.Parent:PrimaryWorkitem.IsReadOnly")
                                                  }).GroupBy(wi => new
                                                                      {
                                                                          wi.Number,
                                                                          wi.Name,
                                                                          wi.Oid,
                                                                          wi.Scope,
                                                                          wi.ToDo,
                                                                          wi.AssetType,
                                                                          wi.IsClosed,
                                                                          wi.IsDeleted,
                                                                          wi.IsReadOnly,
                                                                          wi.Day,
                                                                          wi.ParentOid,
                                                                          wi.ParentName,
                                                                          wi.ParentNumber,
                                                                          wi.ParentAssetType,
                                                                          wi.ParentScopeOid,
                                                                          wi.ParentToDo,
                                                                          wi.ParentIsClosed,
                                                                          wi.ParentIsDeleted,
                                                                          wi.ParentIsReadOnly
                                                                      }).
                Select(groupedWi => new
                                        {
                                            groupedWi.Key.Number,
                                            groupedWi.Key.Name,
                                            groupedWi.Key.AssetType,
                                            groupedWi.Key.Oid,
                                            groupedWi.Key.Scope,
                                            groupedWi.Key.ToDo,
                                            Effort = groupedWi.Sum(wi => (double)wi.Value),
                                            groupedWi.Key.Day,
                                            groupedWi.Key.IsClosed,
                                            groupedWi.Key.IsDeleted,
                                            groupedWi.Key.IsReadOnly,
                                            groupedWi.Key.ParentOid,
                                            groupedWi.Key.ParentName,
                                            groupedWi.Key.ParentNumber,
                                            groupedWi.Key.ParentAssetType,
                                            groupedWi.Key.ParentScopeOid,
                                            groupedWi.Key.ParentToDo,
                                            groupedWi.Key.ParentIsClosed,
                                            groupedWi.Key.ParentIsDeleted,
                                            groupedWi.Key.ParentIsReadOnly
                                        }).GroupBy(wi => new
                                                            {
                                                                wi.Number,
                                                                wi.Name,
                                                                wi.AssetType,
                                                                wi.Oid,
                                                                wi.Scope,
                                                                wi.ToDo,
                                                                wi.IsClosed,
                                                                wi.IsDeleted,
                                                                wi.IsReadOnly,
                                                                wi.ParentOid,
                                                                wi.ParentName,
                                                                wi.ParentNumber,
                                                                wi.ParentAssetType,
                                                                wi.ParentScopeOid,
                                                                wi.ParentToDo,
                                                                wi.ParentIsClosed,
                                                                wi.ParentIsDeleted,
                                                                wi.ParentIsReadOnly
                                                            }).ToList();

            // Each group is one work item with its per-day totals.
            foreach (var wi in data)
            {
                // Builds one row from a group's key and its per-day totals. An entry with no work
                // item has Oid.Null, so id is null and isWorkitemUnknown is true, and its name is
                // the localized unknown label supplied as the projection's default. assetType and
                // parentAssetType become null when the type attribute is missing. effortEntries is
                // a deferred query over the group, so it is evaluated each time the row's entries
                // are enumerated, not here. Detail and hover URLs are built from the oid token
                // even when that token is the null oid's.
                var cwi = new TimesheetWorkitemViewModel
                                  {
                                      name = wi.Key.Name,
                                      number = wi.Key.Number,
                                      assetType = wi.Key.AssetType == null ? null : wi.Key.AssetType.Token,
                                      oidToken = wi.Key.Oid.Token,
                                      id = wi.Key.Oid.IsNull ? null : (int)wi.Key.Oid.Key,
                                      scopeOidToken = wi.Key.Scope.Token,
                                      toDo = wi.Key.ToDo,
                                      isClosed = wi.Key.IsClosed,
                                      isDeleted = wi.Key.IsDeleted,
                                      isReadOnly = wi.Key.IsReadOnly,
                                      isWorkitemUnknown = wi.Key.Oid.IsNull,
                                      effortEntries = from w in wi
                                                      where w.Day >= timesheetBeginDate
                                                      select new TimesheetEffortViewModel
                                                                  {
                                                                      // Days before timesheetBeginDate are dropped from
                                                                      // the row but still counted in the grouping.
                                                                      day = w.Day,
                                                                      effortTotal = w.Effort
                                                                  },
                                      detailsUrl = this._urlResolver.DetailPath(wi.Key.Oid.Token),
                                      hoverUrl = this._urlResolver.HoverPath(wi.Key.Oid.Token),
                                      parentOidToken = wi.Key.ParentOid.Token,
                                      parentAssetType = wi.Key.ParentAssetType == null ? null : wi.Key.ParentAssetType.Token,
                                      parentIsClosed = wi.Key.ParentIsClosed,
                                      parentIsDeleted = wi.Key.ParentIsDeleted,
                                      parentIsReadOnly = wi.Key.ParentIsReadOnly
                                  };

                // An item with a parent goes under that parent instead of being a top-level row.
                if (!wi.Key.ParentOid.IsNull)
                {
                    children.Add(cwi);
                    // Only the first child seen creates the parent row; later children reuse it.
                    if (!parentsContinuingAsChildren.ContainsKey(cwi.parentOidToken))
                    {
                        // Parent rows carry no effort of their own here; their effort shows
                        // through their children.
                        var newParent = new TimesheetWorkitemViewModel
                                            {
                                                name = wi.Key.ParentName,
                                                number = wi.Key.ParentNumber,
                                                assetType = wi.Key.ParentAssetType.Token,
                                                oidToken = wi.Key.ParentOid.Token,
                                                id = (int)wi.Key.ParentOid.Key,
                                                scopeOidToken = wi.Key.ParentScopeOid.Token,
                                                parentOidToken = Oid.Null.Token,
                                                parentAssetType = null,
                                                hoverUrl = this._urlResolver.HoverPath(wi.Key.ParentOid.Token),
                                                detailsUrl = this._urlResolver.DetailPath(wi.Key.ParentOid.Token),
                                                effortEntries = Enumerable.Empty<TimesheetEffortViewModel>(),
                                                toDo = wi.Key.ParentToDo,
                                                isClosed = wi.Key.ParentIsClosed,
                                                isDeleted = wi.Key.ParentIsDeleted,
                                                isReadOnly = wi.Key.ParentIsReadOnly,
                                                isWorkitemUnknown = false
                                            };
                        // Parent rows are keyed by the parent's oid token, the same key the
                        // children point at in parentOidToken.
                        parentsContinuingAsChildren.Add(newParent.oidToken, newParent);
                    }
                }
                else if (!parents.ContainsKey(cwi.oidToken))
                {
                    // Top-level rows are keyed by oid token. When two groups share a token because
                    // some other key field differs, only the first one seen is kept, and the later
                    // group's effort is not shown. Entries with neither a work item nor a parent
                    // all carry the null oid's token, so the first of them becomes the unknown
                    // row, whose entries the step below may replace.
                    parents.Add(cwi.oidToken, cwi);
                }
            }

            // A parent that also logged effort directly keeps its own row, which has effort
            // entries, rather than the empty one built from child data.
            foreach (var potential in parentsContinuingAsChildren.Where(potential => !parents.ContainsKey(potential.Key)))
                parents.Add(potential.Key, potential.Value);

            // Each child's parentOidToken was added as a key to parentsContinuingAsChildren and so
            // now exists in parents. As a result, each child row ends up under exactly one
            // top-level row. Rows with no children are given a filter that yields nothing.
            foreach (var parent in parents.Values)
            {
                var parent1 = parent;
                // parent1 holds the loop variable in its own local for the lambda. The filter is
                // lazy and runs against the finished children list.
                parent.AddChildren(children.Where(item => item.parentOidToken == parent1.oidToken));
            }

            // Per-day effort from entries that name a work item, whether that item became a
            // top-level row or a child. Example: 6.0 and 0.5 logged on the same day give 6.5,
            // which the unknown row then subtracts from that day's total.
            var knownActualTotalsByDate = new Dictionary<DateTime, double>();
            // Sums effort per day for entries that have a work item, from timesheetBeginDate on,
            // so the unknown share can be taken as the difference.
            var actualWorkitemsNotMeetingCriteria = from a in assets
                                                    where a.GetAttributeValueOrDefault<Oid>("Workitem", Oid.Null) != Oid.Null
                                                    where ((DateTime)a.GetAttributeValue("Date")).Date >= timesheetBeginDate
                                                    select a;

            // Reads the assets a second time; the grouping above already enumerated them once
            // through ToList. So assets must be a sequence that can be enumerated again and yield
            // the same entries. The query keeps only entries that do have a work item and fall on
            // or after timesheetBeginDate.
            foreach (var match in actualWorkitemsNotMeetingCriteria)
            {
                // Truncated to midnight, like Day in the grouping. The unknown-row code looks up
                // this dictionary with the keys of actualTotalsByDay, so those keys must also be
                // midnight dates; otherwise nothing is subtracted for that day.
                var day = ((DateTime)match.GetAttributeValue("Date")).Date;
                // A missing Value counts as 0.0.
                var value = match.GetAttributeValueOrDefault<double>("Value", 0.0);
                // The first entry for a day stores its value, and later ones add to the running
                // total. Example: 2.0 and then 3.0 on the same day leave 5.0.
                if (knownActualTotalsByDate.ContainsKey(day))
                {
                    var ktbd = value + knownActualTotalsByDate[day];
                    knownActualTotalsByDate[day] = ktbd;
                }
                else
                    knownActualTotalsByDate[day] = value;
            }

            // Compares the grand totals as exact doubles. Any difference, however small, makes the
            // code rebuild the unknown row.
            if (!(knownActualTotalsByDate.Values.Sum().Equals(actualTotalsByDay.Values.Sum())))
            {
                // An unknown row already made from ungrouped entries gets its effort replaced by
                // the per-day difference, not added to.
                if (parents.ContainsKey(Oid.Null.Token))
                {
                    // Per-day unknown effort is the day total minus the known effort: 8.0 logged
                    // with 6.5 known gives 1.5. A day with no known effort keeps its whole total.
                    parents[Oid.Null.Token].effortEntries =
                        actualTotalsByDay.Select(
                            atbd =>
                            new TimesheetEffortViewModel
                                {
                                    day = atbd.Key,
                                    effortTotal =
                                        atbd.Value
                                        - (knownActualTotalsByDate.ContainsKey(atbd.Key) ? knownActualTotalsByDate[atbd.Key] : 0.0)
                                });
                }
                else
                {
                    // Builds a read-only unknown row when no entry without a work item was seen.
                    var extraWorkitem = new TimesheetWorkitemViewModel
                                            {
                                                name = this._localizer.Resolve("TimeSheet'Label'Unknown"),
                                                number = null,
                                                assetType = null,
                                                oidToken = Oid.Null.Token,
                                                id = null,
                                                scopeOidToken = Oid.Null.Token,
                                                toDo = null,
                                                isClosed = false,
                                                isDeleted = false,
                                                isReadOnly = true,
                                                isWorkitemUnknown = true,
                                                effortEntries = actualTotalsByDay.Select(
                                                    atbd =>new TimesheetEffortViewModel
                                                        {
                                                            day = atbd.Key,
                                                            effortTotal = atbd.Value
                                                                - (knownActualTotalsByDate.ContainsKey(atbd.Key)? knownActualTotalsByDate[atbd.Key]:0.0)
                                                        }),
                                                detailsUrl = this._urlResolver.DetailPath(Oid.Null.Token),
                                                hoverUrl = this._urlResolver.HoverPath(Oid.Null.Token),
                                                parentOidToken = Oid.Null.Token,
                                                parentAssetType = null,
                                                parentIsClosed = false,
                                                parentIsDeleted = false,
                                                parentIsReadOnly = true
                                            };
                    // This branch runs only when no row with the null oid's token exists, so Add
                    // cannot meet a duplicate key. As in the branch above, effortEntries is a
                    // deferred Select over actualTotalsByDay and knownActualTotalsByDate, so it
                    // reflects their contents at the time it is enumerated. Each key of
                    // actualTotalsByDay yields an entry, including days before timesheetBeginDate;
                    // for those the known total is always 0.0 because the sums above skip them.
                    parents.Add(Oid.Null.Token, extraWorkitem);
                }
            }

            // Only top-level rows are returned; children are reached through them.
            return parents.Values;
        }
    }
}
