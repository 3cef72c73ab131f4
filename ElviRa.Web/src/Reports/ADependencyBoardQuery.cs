/*
 * Builds the data for a dependency board report, as a base class whose subclasses choose a column
 * strategy and then call the static helpers here. GetReportTimeRange works out the board's date
 * span from schedule timeboxes, project scopes or both. QueryResults then gathers epic and primary
 * workitem cards, column headers, row names and milestones into a private BoardData object.
 * BoardData converts implicitly to the string-keyed dictionary of lists that Execute returns, so
 * an empty board still yields all six keys. All data is read through IDataRetriever queries built
 * against the meta model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using static ElviRa.Utility.Extensions.IEnumerableExtensions;
using ElviRa.Web.DomainServices.Milestones;
using ElviRa.Web.Reports.DependencyBoard.Card;
using ElviRa.Web.Reports.DependencyBoard.Column;
using ElviRa.Web.Services;

namespace ElviRa.Web.Reports
{
    public abstract class ADependencyBoardQuery : BaseReportQuery
    {
        protected ADependencyBoardQuery(string name, string description, List<ReportQueryParameter> parameters) : base(name, description, parameters)
        {
        }

        /// <summary>
        /// Finds the span of every timebox in every schedule attached to the given scopes: the
        /// earliest BeginDate and the latest EndDate. Values are cast to DateTime? so Min and Max
        /// skip missing dates and give null when no timebox matches. Example: timeboxes 1–14 Jan
        /// and 15–28 Jan give 1 Jan to 28 Jan.
        /// </summary>
        public static AColumnStrategy.TimeRange GetScheduleTimeRange(IMetaModel meta, IDataRetriever services, IList<Oid> scopes)
        {
            // With no scopes, no query is run and an empty range comes back.
            if (scopes.Count == 0)
            {
                return new AColumnStrategy.TimeRange();
            }

            var scheduleAssetType = meta.GetAssetType("Timebox");
            var timeboxBeginDate = scheduleAssetType.GetAttributeDefinition("BeginDate");
            var timeboxEndDate = scheduleAssetType.GetAttributeDefinition("EndDate");
            var scheduleQuery = new Query2(scheduleAssetType)
            {
                IsHistorical = false,
                Selection =
                {
                    timeboxBeginDate, timeboxEndDate
                }, FilterContext = { { "$ScopeContext", scopes } }
            };
            // The $ScopeContext token in this filter is bound to the scope list through the
            // FilterContext set above, so only timeboxes of schedules used by those scopes match.
            scheduleQuery.Filter2.FromToken("Schedule.ScheduledScopes=$ScopeContext", scheduleAssetType);
            var scheduleResult = services.Retrieve(scheduleQuery);
            var schedule = scheduleResult.Assets;

            var minDate = schedule.Select(timebox => (DateTime?)timebox.GetAttributeValue(timeboxBeginDate)).Min();
            var maxDate = schedule.Select(timebox => (DateTime?)timebox.GetAttributeValue(timeboxEndDate)).Max();

            return new AColumnStrategy.TimeRange
            {
                BeginDate = minDate,
                EndDate = maxDate,
            };
        }

        /// <summary>
        /// When a top scope is given, only that scope counts, and only if it is in the list.
        /// Otherwise the list becomes empty and the overload below returns an empty range.
        /// </summary>
        public static AColumnStrategy.TimeRange GetProjectTimeRange(IMetaModel meta, IDataRetriever services, IList<Oid> scopes, Oid restrictToTopScope)
        {
            if (!restrictToTopScope.IsNull)
            {
                scopes = scopes.Where(scope => scope == restrictToTopScope).ToList();
            }
            return GetProjectTimeRange(meta, services, scopes);
        }

        /// <summary>
        /// Returns the span of the scopes themselves: the earliest BeginDate and the latest
        /// EndDate. End dates are read with a default, and LINQ Max ignores nulls, so scopes
        /// without an end date don't clear the range; the end stays null only when none of the
        /// scopes has one.
        /// </summary>
        public static AColumnStrategy.TimeRange GetProjectTimeRange(IMetaModel meta, IDataRetriever services, IList<Oid> scopes)
        {
            if (scopes.Count == 0)
            {
                return new AColumnStrategy.TimeRange();
            }

            var scopeAssetType = meta.GetAssetType("Scope");
            var scopeBeginDate = scopeAssetType.GetAttributeDefinition("BeginDate");
            var scopeEndDate = scopeAssetType.GetAttributeDefinition("EndDate");
            var scopeID = scopeAssetType.GetAttributeDefinition("ID");

            var scopeQuery = new Query2(scopeAssetType)
            {
                IsHistorical = false,
                Selection = { scopeBeginDate, scopeEndDate }
            };
            scopeQuery.Filter.Include(scopeID, scopes);
            var scopeResult = services.Retrieve(scopeQuery);
            var scopeCollection = scopeResult.Assets;

            var minDate = scopeCollection.Select(scope => (DateTime?)scope.GetAttributeValue(scopeBeginDate)).Min();
            var maxDate = scopeCollection.Select(scope => scope.GetAttributeValueOrDefault<DateTime?>(scopeEndDate)).Max();

            return new AColumnStrategy.TimeRange
            {
                BeginDate = minDate,
                EndDate = maxDate,
            };
        }

        /// <summary>
        /// Tells whether any schedule is attached to one of the scopes. Paging is set to a single
        /// asset because only existence matters.
        /// </summary>
        private static bool HasSchedule(IMetaModel meta, IDataRetriever services, IList<Oid> scopes)
        {
            if (scopes.Count == 0)
            {
                return false;
            }
            var scheduleAssetType = meta.GetAssetType("Schedule");
            var scheduleScopes = scheduleAssetType.GetAttributeDefinition("ScheduledScopes");
            var scheduleQuery = new Query2(scheduleAssetType)
            {
                IsHistorical = false,
                Paging = new Paging(0, 1)
            };
            scheduleQuery.Filter.Include(scheduleScopes, scopes);
            var scheduleResult = services.Retrieve(scheduleQuery);
            var schedule = scheduleResult.Assets;
            return schedule.Count > 0;
        }

        /// <summary>
        /// Picks the board's span. Rows other than scopes use the project range. Scope rows without
        /// a program use the schedule range or the project range. Scope rows with a program blend
        /// both ranges, and any given begin date then overrides the computed begin.
        /// </summary>
        public static AColumnStrategy.TimeRange GetReportTimeRange(IMetaModel meta, IDataRetriever services, IList<Oid> scopes, Oid program, Oid restrictToTopScope, bool valueStream, DateTime? beginDate = null)
        {
            AColumnStrategy.TimeRange result;
            var noBeginDate = !beginDate.HasValue;
            if (valueStream)
            {
                // The schedule range is fetched before the branch because both branches below may
                // use it.
                var schedule = GetScheduleTimeRange(meta, services, scopes);
                if (program.IsNull)
                {
                    // Without a program, the schedule range is used only when no start date was
                    // given and a schedule exists. Otherwise the project range is used, and it is
                    // not cut down to the top scope.
                    if (noBeginDate && HasSchedule(meta, services, scopes))
                    {
                        result = schedule;
                    }
                    else
                    {
                        result = GetProjectTimeRange(meta, services, scopes);
                    }
                }
                else
                {
                    var projects = GetProjectTimeRange(meta, services, scopes);
                    // With no start date, the board begins at the later of the schedule and
                    // project begins. With a start date, bd is replaced by that date further down
                    // in any case.
                    var bd = noBeginDate
                        ? DB.DateTime.Max(schedule.BeginDate, projects.BeginDate)
                        : projects.BeginDate;

                    var ed = noBeginDate
                        ? schedule.EndDate.IsNull ? projects.EndDate : schedule.EndDate // Should have both or neither.
                        : projects.EndDate.IsNull
                            ? schedule.EndDate // If no programEndDate then either we have a beginDate and endDate from programBeginDate to scheduleEndDate, or we have neither.
                            : projects.EndDate; // If a beginDate has been specified then we don't use the schedule for assessing end date

                    // Example: a schedule ending 30 Jun and projects ending 31 Mar give 31 Mar.
                    if (!projects.EndDate.IsNull && noBeginDate)
                    {
                        // No beginDate given and both schedule and project surround the end date
                        ed = DB.DateTime.Min(schedule.EndDate, projects.EndDate);
                    }
                    result = new AColumnStrategy.TimeRange
                    {
                        BeginDate = bd,
                        EndDate = ed,
                    };
                }
            }
            else
            {
                // Rows other than scopes use only the project range, cut down to the top scope
                // when one is given.
                result = GetProjectTimeRange(meta, services, scopes, restrictToTopScope);
            }
            // An explicit start date replaces the computed begin in every branch.
            if (beginDate != null)
            {
                result.BeginDate = beginDate.Value;
            }
            // Example: a start date of 1 May with a project end of 31 Mar gives 31 Mar to 31 Mar.
            if (result.IsInverted()) // An inverted range is nonsense, so collapse it onto its end date.
            {
                result.BeginDate = result.EndDate;
            }
            return result;
        }

        /// <summary>
        /// Cards are fetched first. If the card strategy finds no epics, the board is returned with
        /// every part empty and no further queries run. Otherwise columns are cut at the last
        /// timeslice any card ends in, rows are named from the row oids found on the cards, and
        /// milestones are limited to the span of the kept columns.
        /// </summary>
        public static Dictionary<string, List<dynamic>> QueryResults(IMetaModel meta,
            IDataRetriever services,
            IMilestoneService milestoneService,
            Oid teamFilter,
            IList<Oid> scopeContext,
            AColumnStrategy.TimeRange timeRange,
            AColumnStrategy columnStrategy,
            bool byCount,
            IAssetType rowAssetType,
            Oid primaryScopeContext,
            Oid program,
            Oid epic,
            Oid owner,
            bool showClosedTimeboxes = true,
            bool showClosedProjects = false)
        {
            var data = new BoardData();

            var cardContext = new EpicCardPWIDepsStrategy.Context()
            {
                Team = teamFilter,
                PrimaryScopeContext = primaryScopeContext,
                Epic = epic,
                Program = program,
                Owner = owner,
            };
            var cardStrategy = new EpicCardPWIDepsStrategy(meta, services, scopeContext, columnStrategy, rowAssetType, cardContext, byCount, showClosedTimeboxes, showClosedProjects, true);
            List<ACardStrategy.CardViewModel> epics, primaryworkitems;
            ICollection<string> endTimeslices;
            // GetCards also yields the primary workitem cards and the oids of the timeslices in
            // which cards end; those oids decide how many columns are shown.
            epics = cardStrategy.GetCards(out primaryworkitems, out endTimeslices);
            if (epics.IsEmpty())
            {
                return data;
            }
            data.Epics = epics;
            data.PrimaryWorkitems = primaryworkitems;

            // One reading of the meta model's local time is shared by the scope header and the
            // columns.
            var now = meta.LocalNow;
            data.ScopeContext = FormatScopeContext(timeRange, now);
            var columns = FormatColumns(columnStrategy.Timeslices, endTimeslices, now);
            data.Timeboxes = columns;

            // Row oids come from both card kinds and can repeat when several cards share a row.
            var allRows = new List<Oid>();
            allRows.AddRange(ExtractRows(epics));
            allRows.AddRange(ExtractRows(primaryworkitems));
            if (rowAssetType.Token == "Scope" && !program.IsNull) // Because of a sql bug, this severely egregious hack is required to include the program scopes on an empty swimlane.
            {
                allRows.AddRange(GetProgramScopes(services, program, scopeContext));
            }
            var rows = GetRowNames(services, allRows, rowAssetType);
            data.Rows = rows;
            // rows is the same list already stored in data.Rows, so the None row added here still
            // reaches the output when data is converted on return.
            if (rowAssetType.Token == "Team")
            {
                // in x by team, show the "None" row as we removed team from the model and thus cannot query it.
                rows.Add(new RowName{ oid=Oid.Null, name="None"});
            }

            // These are the sorted and cut columns, so milestones are filtered to the span the
            // board shows.
            data.Milestones = GetMilestones(milestoneService, columnStrategy, scopeContext, columns);

            return data;
        }

        /// <summary>
        /// Spans from the first column's begin to the last column's end, which relies on the
        /// columns being sorted as FormatColumns leaves them. With no columns, the milestone
        /// service is not called. Where and Select are deferred, so the filtering runs when
        /// BoardData copies the sequence into a list.
        /// </summary>
        private static IEnumerable<Milestone> GetMilestones(IMilestoneService milestoneService, AColumnStrategy columnStrategy, IList<Oid> scopeContext, IEnumerable<AColumnStrategy.ColumnViewModel> columns)
        {
            if (!columns.Any())
            {
                return Array.Empty<Milestone>();
            }

            // Time range is from start of first column to end of last column.
            var overall = new AColumnStrategy.TimeRange
            {
                BeginDate = columns.First().begindate,
                EndDate = columns.Last().enddate,
            };

            return milestoneService.GetMilestoneModels(scopeContext)
                .Values
                .Where(milestone => overall.Includes(milestone.Date))
                .Select(milestone => new Milestone(milestone, columnStrategy));
        }

        /// <summary>
        /// Flattens each card's row references into oids, keeping duplicates.
        /// </summary>
        private static List<Oid> ExtractRows(IEnumerable<ACardStrategy.CardViewModel> cards)
        {
            return cards
                .SelectMany(card => card.rows)
                .Select(row => row.oid)
                .ToList();
        }

        /// <summary>
        /// Reads the program's scopes that are also in the scope context, through the $ScopeContext
        /// token in the attribute definition. First throws if the program asset is not returned.
        /// </summary>
        private static List<Oid> GetProgramScopes(IDataRetriever services, Oid program, IList<Oid> scopeContext)
        {
            var programQuery = new Query2(program);
            var programScopes = program.AssetType.GetAttributeDefinition("Scopes[ID=$ScopeContext]");
            programQuery.Selection.Add(programScopes);
            programQuery.FilterContext.Add("$ScopeContext", scopeContext);
            var programResult = services.Retrieve(programQuery);
            return programResult.Assets.First().GetAttributeValues(programScopes).Cast<Oid>().ToList();
        }

        /// <summary>
        /// Looks up the Name of each row asset by ID; no query is run for an empty list.
        /// </summary>
        private static List<RowName> GetRowNames(IDataRetriever services, List<Oid> rowOids, IAssetType rowAssetType)
        {
            if (rowOids.Count == 0)
            {
                return new List<RowName>();
            }

            var rowQuery = new Query2(rowAssetType);
            var nameAttr = rowAssetType.GetAttributeDefinition("Name");
            rowQuery.Selection.Add(nameAttr);
            rowQuery.Filter.Include(rowAssetType.GetAttributeDefinition("ID"), rowOids);
            var rowResult = services.Retrieve(rowQuery);
            return rowResult.Assets
                .Select(asset => new RowName { oid = asset.Oid, name = (string)asset.GetAttributeValue(nameAttr) })
                .ToList();
        }

        /// <summary>
        /// Keeps timeslices up to and including the last one, in list order, whose Oid is in
        /// endTimeslices, then sorts them by time range. Example: with six slices and end oids
        /// matching slices 1 and 3, slices 0 to 3 are kept. If none match, FindLastIndex gives -1
        /// and no columns are produced.
        /// </summary>
        private static List<AColumnStrategy.ColumnViewModel> FormatColumns(List<AColumnStrategy.TimeSlice> timeslices, ICollection<string> endTimeslices, DateTime now)
        {
            var lastIndex = timeslices.FindLastIndex(innerSlice => endTimeslices.Contains(innerSlice.Oid));
            return timeslices
                .Take(lastIndex + 1)
                .OrderBy(timeslice => timeslice.TimeRange)
                .Select(timeslice => new AColumnStrategy.ColumnViewModel(timeslice, now))
                .ToList();
        }

        /// <summary>
        /// Header object for the client. projectDuration is -1 when there is no end date and
        /// otherwise the range length in days; projectProgress counts days from the begin to
        /// today's midnight. Example: a begin of 1 Jan 00:00, an end of 31 Jan 00:00 and a current
        /// day of 11 Jan give 30 and 10.
        /// </summary>
        private static object FormatScopeContext(AColumnStrategy.TimeRange timeRange, DateTime now)
        {
            return new
            {
                begindate = timeRange.BeginDate.ToDateTime().ToIso8601(),
                enddate = timeRange.EndDate.IsNull ? string.Empty : timeRange.EndDate.ToDateTime().ToIso8601(),
                projectDuration = timeRange.EndDate.IsNull ? -1 : (timeRange.EndDate.ToDateTime() - timeRange.BeginDate.ToDateTime()).TotalDays,
                projectProgress = (now.Date - timeRange.BeginDate.ToDateTime()).TotalDays
            };
        }

        /// <summary>
        /// Holds the board parts until the implicit conversion below turns them into the returned
        /// dictionary.
        /// </summary>
        private class BoardData
        {
            public IEnumerable<dynamic> Epics;
            public IEnumerable<dynamic> PrimaryWorkitems;
            public IEnumerable<dynamic> Timeboxes;
            public dynamic ScopeContext;
            public IEnumerable<dynamic> Rows;
            public IEnumerable<dynamic> Milestones;

            /// <summary>
            /// Each part becomes a list under a fixed key. A null part becomes an empty list, and
            /// the single ScopeContext object becomes a one-item list.
            /// </summary>
            public static implicit operator Dictionary<string, List<dynamic>>(BoardData data)
            {
                return new Dictionary<string, List<dynamic>>()
                {
                    { "Epics", ToList(data.Epics) },
                    { "PrimaryWorkitems", ToList(data.PrimaryWorkitems) },
                    { "Timeboxes", ToList(data.Timeboxes) },
                    { "ScopeContext", ToList(data.ScopeContext) },
                    { "Rows", ToList(data.Rows) },
                    { "Milestones", ToList(data.Milestones) },
                };
            }

            private static List<dynamic> ToList(IEnumerable<dynamic> items)
            {
                return items != null ? new List<dynamic>(items) : new List<dynamic>();
            }

            /// <summary>
            /// Reached for ScopeContext, which holds a single object rather than a sequence.
            /// </summary>
            private static List<dynamic> ToList(dynamic item)
            {
                return item != null ? new List<dynamic>{item} : new List<dynamic>();
            }
        }

        // NOTE: This class cannot be a direct passthru to the model object or the 
        // camel-cased property names will cause screwups in javascript.
        private class Milestone
        {
            private readonly MilestoneModel _model;
            private readonly AColumnStrategy _columnStrategy;

            public Milestone(MilestoneModel model, AColumnStrategy columnStrategy)
            {
                _model = model;
                _columnStrategy = columnStrategy;
            }

            public string name { get { return _model.Name; } }
            public string date { get { return new DB.DateTime(_model.Date).ToString(); } }
            public string assetType { get { return _model.AssetType; } }
            public string hoverPath { get { return _model.HoverUrl; } }
            public string detailPath { get { return _model.DetailsUrl; } }
            public string displayid { get { return _model.Number; } }
            /// <summary>
            /// Asks the column strategy where a one-day range starting at the milestone date would
            /// be planned, and uses that column's key.
            /// </summary>
            public string colID
            {
                get
                {
                    return _columnStrategy
                        .DeterminePlannedColumn(Oid.Null.Token, new AColumnStrategy.TimeRange
                        {
                            BeginDate = _model.Date,
                            EndDate = _model.Date.AddDays(1.0),
                        })
                        .ColumnKey;
                }
            }
        }

        /// <summary>
        /// Row entry sent to the client; the None row carries a null oid.
        /// </summary>
        private class RowName
        {
            public Oid oid { get; set; }
            public string name { get; set; }
        }
    }
}
