/*
 * Kanban variant of the story board that works with work-item counts not tied to an iteration. It
 * hides the None column when the columns are story statuses. It registers card counts, work-item
 * counts and WIP-limit groups with the client script, and builds a header row of group WIP cells.
 * RegisterWipGroup and AddWipLimitGroups both get their active groups from ActiveWipGroup, called
 * with the tokens of ColumnOids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility;
using ElviRa.Web.Config;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using static ElviRa.Web.Gadgets.StoryBoardGadget;
using ElviRa.Meta;

namespace ElviRa.Web.Gadgets
{
    [Settings(typeof(StoryBoardSettings))]
    public class KanbanBoardGadget : StoryBoardGadget
    {
        public KanbanBoardGadget(ServicesFrontEnd services, ILocalizer localizer, IFilterMeta filterManager, IStoryBoardService storyBoardService, IVisibilityManager visibilityManager, IStoryBoardColorService storyBoardColorService, IColumnManager columnManager, IControlManager controlManager, IRollupStateService rollupStateService, IMetaModel meta, ISchemeService schemeService, IUrlResolver resolver, IConfigFilterService configFilterService, FeatureToggles features) 
            : base(services, localizer, filterManager, storyBoardService, visibilityManager, storyBoardColorService, columnManager, controlManager, rollupStateService, meta, schemeService, resolver, configFilterService, features)
        {
        }

        /// <summary>
        /// A None column is included only when the column attribute points to something other than
        /// StoryStatus.
        /// </summary>
        protected override bool IncludeNoneColumn => ColumnByAttributeDefinition.RelatedAssetType.Token != "StoryStatus";

        /// <summary>
        /// Builds four maps for the client. Every active group goes into RawGroups. Groups spanning
        /// several columns also get entries keyed by the string of their hash code: the summed
        /// count, each member column mapped to its group, and the group's limit.
        /// </summary>
        protected override void RegisterWipGroup()
        {
            List<WipLimitGrouping> activeWipGroup = _storyBoardService.ActiveWipGroup(ColumnOids.Select(x => x.Token).ToList());
            List<KeyValuePair<string, int>> workItemCounts = _storyBoardService.IterationlessWorkitemCounts.ToList();
            Dictionary<string, string> groupCount = new Dictionary<string, string>();
            Dictionary<string, string> wipStatusGroups = new Dictionary<string, string>();
            Dictionary<string, string> groupLookup = new Dictionary<string, string>();
            activeWipGroup.ForEach(wipGroup =>
            {
                string hash = wipGroup.GetHashCode().ToString();
                // A single-column group gets no count, status or limit entries, although it still
                // goes to the client in RawGroups.
                if (wipGroup.Oids.Count() == 1) return;

                List<KeyValuePair<string, int>> oidCounts = new List<KeyValuePair<string, int>>();
                foreach (var item in wipGroup.Oids)
                {
                    KeyValuePair<string, int> itemCount = workItemCounts.FirstOrDefault(kvp => kvp.Key == item);
                    // FirstOrDefault gives the default pair (null, 0) when a column has no count,
                    // and that column is then added with 0. For example, a group of A and B with
                    // only A=3 known gives A=3, B=0 and a group count of "3".
                    if (itemCount.Equals(new KeyValuePair<string, int>()))
                        oidCounts.Add(new KeyValuePair<string, int>(item, 0));
                    else
                        oidCounts.Add(itemCount);
                }

                bool hasCollision = false;
                oidCounts.ForEach(x =>
                {
                    // If any column already belongs to an earlier group, the whole later group is
                    // skipped. The first group to claim a column keeps it, so each column maps to
                    // at most one group.
                    if (wipStatusGroups.ContainsKey(x.Key)) hasCollision = true;
                });

                if (hasCollision) return;

                groupCount.Add(hash, oidCounts.Sum(x => x.Value).ToString());
                oidCounts.ForEach(x => wipStatusGroups.Add(x.Key, hash));
                groupLookup.Add(hash, wipGroup.Limit.ToString());
            });

            var groupDictionaries = new GroupDictionaries { RawGroups = activeWipGroup, StatusGroup = wipStatusGroups, GroupWip = groupLookup, GroupCount = groupCount };
            // Each # in the script template is filled from the argument that follows, here the
            // combined group dictionaries.
            ScriptSite.RegisterScript("V1Next.Gadgets.Storyboard.RegisterWipGroupColumn(#)", groupDictionaries);
        }

        protected override void RegisterWorkitemCounts()
        {
            IDictionary<string, int> counts = _storyBoardService.IterationlessWorkitemCounts;
            ScriptSite.RegisterScript("V1Next.Gadgets.Storyboard.RegisterWorkitemCounts(#)", counts);
        }

        protected override void RegisterCardCounts()
        {
            ScriptSite.RegisterScript("V1Next.Gadgets.Storyboard.RegisterCardCounts(#,#)", _storyBoardService.IsCardCountEnabled, ID);
        }

        protected override GridRow AddWipLimitGroups
        {
            get
            {
                List<string> columnTokens = ColumnOids.Select(oid => oid.Token).ToList();
                List<WipLimitGrouping> wipLimitGroups = _storyBoardService.ActiveWipGroup(columnTokens);
                // With no active groups, an empty unnamed row is returned and no WIP header is
                // drawn.
                if (wipLimitGroups.Count == 0) return new GridRow();

                // Likewise, when every group spans exactly one pivot item, the empty row is
                // returned.
                var allGroupPivotOneAndLimitOne = wipLimitGroups.All(group => group.PivotItemsToSpan == 1);
                if (allGroupPivotOneAndLimitOne) return new GridRow();

                GridRow row = new GridRow("wip-limit");
                List<GridCell> groupCells = new List<GridCell>();
                // An empty leading cell is added only when the pivot is not
                // PrimaryWorkitem.Status, followed by one cell per group in order.
                if (_storyBoardService.PivotRelation != _meta.GetAttributeDefinition("PrimaryWorkitem.Status"))
                {
                    groupCells.Add(new GridCell("empty-cell"));
                }
                wipLimitGroups.ForEach(group => groupCells.Add(BuildCellForGroup(group)));
                groupCells.ForEach(row.AddCell);

                return row;
            }
        }
    }
}
