/*
 * Exports a chosen project scope and everything below it as an MPX project file, then hands the
 * rendered bytes to a download. The constructor builds a map from each asset type to the ordered
 * sources of one task row and loads the selected scope. DoExport then builds a tree of open
 * scopes, their iterations and work items, and writes calendar, project, resource and task records
 * in turn. Task rows come from two walks over the same tree: the first numbers the stories for
 * dependency links, and the second writes each row with its note and resource assignments. The
 * column list in TaskFields and every per-type attribute list must stay aligned position by
 * position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Util.MPX;

namespace ElviRa.Web.Util
{
    /// <summary>
    /// The lazily created tables below are filled but never cleared. An instance keeps its members,
    /// resource IDs and WBS entries from one DoExport call to the next.
    /// </summary>
    public class ExportMPXTool
    {
        #region Fields
        /// <summary>
        /// Member assets found under the selected scope, keyed by Oid token. SetMembers turns each
        /// one into a resource record.
        /// </summary>
        private Hashtable _members;
        /// <summary>
        /// Maps member key text to the resource ID text AddResouce gave it. Assignment records read
        /// their ID from here.
        /// </summary>
        private Hashtable _resourceMap;
        /// <summary>
        /// Maps an asset type token to the ordered sources of a task row. Each entry is either an
        /// attribute definition to read from the node or a string written as it stands.
        /// </summary>
        private Hashtable _attributemap;
        /// <summary>
        /// The ordered NumericTaskItem columns of the task table. Entry i of every attribute list
        /// fills column i.
        /// </summary>
        private ArrayList _taskfields;
        /// <summary>
        /// Maps each "parentToken$nodeToken" pair to the WBS text it was given. Its count also
        /// supplies the next outline number.
        /// </summary>
        private Hashtable _tasks;
        /// <summary>
        /// Set once in FillAttributeMap. ProcessTaskTree pads each row with empty cells up to
        /// TaskFields.Count minus this value, then appends those columns itself.
        /// </summary>
        private int _projectSpecificItemsCount;
        private const string _V1_CalendarName = "ElviRa Calendar";
        /// <summary>
        /// Upper bound for member keys, compared after casting the key to int.
        /// </summary>
        private const int _V1_MAX_OWNER_KEY = int.MaxValue;
        /// <summary>
        /// The longest cell text ProcessTaskTree writes. Longer text is cut and noted in a comment
        /// record.
        /// </summary>
        private const int _V1_MaxValueLength = 254;
        /// <summary>
        /// Set once in the constructor with only the scope name selected. DoExport and SetMembers
        /// use its Oid as the export root.
        /// </summary>
        private readonly Asset _selectedAsset;
        /// <summary>
        /// Root of the tree built by BuildScopeTree. When it is null, SetProject and SetTasks write
        /// nothing.
        /// </summary>
        private Asset _taskRoot;

        #region V1Assets

        /// <summary>
        /// Each of these properties asks the meta service for the type on every access, and nothing
        /// is cached here.
        /// </summary>
        private IAssetType ScopeAssetType { get { return Global.Services.Meta.GetAssetType("Scope"); } }
        private IAssetType MemberAssetType { get { return Global.Services.Meta.GetAssetType("Member"); } }
        private IAssetType TimeboxAssetType { get { return Global.Services.Meta.GetAssetType("Timebox"); } }
        private IAssetType WorkitemAssetType { get { return Global.Services.Meta.GetAssetType("Workitem"); } }
        private IAssetType StoryAssetType { get { return Global.Services.Meta.GetAssetType("Story"); } }
        private IAssetType TaskAssetType { get { return Global.Services.Meta.GetAssetType("Task"); } }
        private IAssetType TestAssetType { get { return Global.Services.Meta.GetAssetType("Test"); } }
        private IAssetType ActualAssetType { get { return Global.Services.Meta.GetAssetType("Actual"); } }

        #endregion

        #region V1Attributes

        /// <summary>
        /// Supplies the UniqueID column of scope rows.
        /// </summary>
        private IAttributeDefinition ScopeID { get { return ScopeAssetType.GetAttributeDefinition("ID"); } }
        private IAttributeDefinition ScopeAssetState { get { return ScopeAssetType.GetAttributeDefinition("AssetState"); } }
        private IAttributeDefinition ScopeName { get { return ScopeAssetType.GetAttributeDefinition("Name"); } }
        private IAttributeDefinition ScopeParent { get { return ScopeAssetType.GetAttributeDefinition("Parent"); } }
        private IAttributeDefinition ScopeTimeboxes { get { return ScopeAssetType.GetAttributeDefinition("Schedule.Timeboxes"); } }
        private IAttributeDefinition ScopeDescription { get { return ScopeAssetType.GetAttributeDefinition("Description"); } }
        private IAttributeDefinition ScopeActualsValueSum { get { return ScopeAssetType.GetAttributeDefinition("Actuals.Value.@Sum"); } }
        private IAttributeDefinition ScopeWorkitemsToDoSum { get { return ScopeAssetType.GetAttributeDefinition("Workitems[AssetState!=\"Dead\"].ToDo.@Sum"); } }
        private IAttributeDefinition ScopeWorkitemsEstimateSum { get { return ScopeAssetType.GetAttributeDefinition("Workitems[AssetState!=\"Dead\"].DetailEstimate.@Sum"); } }
        private IAttributeDefinition ScopeStartDate { get { return ScopeAssetType.GetAttributeDefinition("BeginDate"); } }
        private IAttributeDefinition ScopeEndDate { get { return ScopeAssetType.GetAttributeDefinition("EndDate"); } }
        private IAttributeDefinition ScopeDuration { get { return ScopeAssetType.GetAttributeDefinition("Duration"); } }
        
        /// <summary>
        /// BuildScopeTree lists scopes through the first of these. GetMembersFromScopeTree gathers
        /// members through the second, and the third is the existence filter that drops scopes with
        /// no live work item.
        /// </summary>
        private IAttributeDefinition ScopeChildrenMeAndDown { get { return ScopeAssetType.GetAttributeDefinition("ChildrenMeAndDown"); } }
        private IAttributeDefinition ScopeChildrenMeAndDownMembers { get { return ScopeAssetType.GetAttributeDefinition("ChildrenMeAndDown.Members"); } }
        private IAttributeDefinition ScopeChildrenMeAndDownWorkitems { get { return ScopeAssetType.GetAttributeDefinition("ChildrenMeAndDown.Workitems[AssetState!=\"Dead\"]"); } }
        /// <summary>
        /// Live work items attached directly to a scope. WalkScopeTree narrows them to the ones
        /// with no timebox.
        /// </summary>
        private IAttributeDefinition ScopeWorkitems { get { return ScopeAssetType.GetAttributeDefinition("Workitems[AssetState!=\"Dead\"]"); } }
        
        private IAttributeDefinition MemberName { get { return MemberAssetType.GetAttributeDefinition("Name"); } }
        private IAttributeDefinition MemberID { get { return MemberAssetType.GetAttributeDefinition("ID"); } }
        
        private IAttributeDefinition TimeboxName { get { return TimeboxAssetType.GetAttributeDefinition("Name"); } }
        private IAttributeDefinition TimeboxStartDate { get { return TimeboxAssetType.GetAttributeDefinition("BeginDate"); } }
        private IAttributeDefinition TimeboxEndDate { get { return TimeboxAssetType.GetAttributeDefinition("EndDate"); } }
        private IAttributeDefinition TimeboxDuration { get { return TimeboxAssetType.GetAttributeDefinition("Duration"); } }
        /// <summary>
        /// "$Scope" in these tokens is filled from the query's FilterContext with the scope being
        /// walked. A timebox's sums therefore count only actuals and work items of that scope.
        /// </summary>
        private IAttributeDefinition TimeboxActualsValueSum { get { return TimeboxAssetType.GetAttributeDefinition("Actuals[Scope=$Scope].Value.@Sum"); } }
        private IAttributeDefinition TimeboxWorkitemsToDoSum { get { return TimeboxAssetType.GetAttributeDefinition("Workitems[Scope=$Scope;AssetState!=\"Dead\"].ToDo.@Sum"); } }
        private IAttributeDefinition TimeboxWorkitemsEstimateSum { get { return TimeboxAssetType.GetAttributeDefinition("Workitems[Scope=$Scope;AssetState!=\"Dead\"].DetailEstimate.@Sum"); } }
        private IAttributeDefinition TimeboxWorkitems { get { return TimeboxAssetType.GetAttributeDefinition("Workitems[Scope=$Scope;AssetState!=\"Dead\"]"); } }
        private IAttributeDefinition TimeboxDescription { get { return TimeboxAssetType.GetAttributeDefinition("Description"); } }
        private IAttributeDefinition TimeboxID { get { return TimeboxAssetType.GetAttributeDefinition("ID"); } }
        
        /// <summary>
        /// Links work items in query results by parent, so tasks and tests hang under their stories
        /// in the tree.
        /// </summary>
        private IAttributeDefinition WorkitemParent { get { return WorkitemAssetType.GetAttributeDefinition("Parent"); } }
        private IAttributeDefinition WorkitemName { get { return WorkitemAssetType.GetAttributeDefinition("Name"); } }
        private IAttributeDefinition WorkitemDescription { get { return WorkitemAssetType.GetAttributeDefinition("Description"); } }
        /// <summary>
        /// Work item rows take their Work, ActualWork and RemainingWork columns from these sums
        /// over the item and its live children. A story's row therefore includes its tasks and
        /// tests.
        /// </summary>
        private IAttributeDefinition WorkitemChildrenDetailEstimateSum { get { return WorkitemAssetType.GetAttributeDefinition("ChildrenMeAndDown[AssetState!=\"Dead\"].DetailEstimate.@Sum"); } }
        private IAttributeDefinition WorkitemChildrenActualsValueSum { get { return WorkitemAssetType.GetAttributeDefinition("ChildrenMeAndDown[AssetState!=\"Dead\"].Actuals.Value.@Sum"); } }
        private IAttributeDefinition WorkitemChildrenToDoSum { get { return WorkitemAssetType.GetAttributeDefinition("ChildrenMeAndDown[AssetState!=\"Dead\"].ToDo.@Sum"); } }
        private IAttributeDefinition WorkitemDetailEstimate { get { return WorkitemAssetType.GetAttributeDefinition("DetailEstimate"); } }
        private IAttributeDefinition WorkitemActualsValueSum { get { return WorkitemAssetType.GetAttributeDefinition("Actuals.Value.@Sum"); } }
        private IAttributeDefinition WorkitemToDo { get { return WorkitemAssetType.GetAttributeDefinition("ToDo"); } }
        private IAttributeDefinition WorkitemTimebox { get { return WorkitemAssetType.GetAttributeDefinition("Timebox"); } }
        /// <summary>
        /// A work item's Start, Duration and Finish cells come from its timebox. With no timebox
        /// the dates are null and are written as empty cells.
        /// </summary>
        private IAttributeDefinition WorkitemTimeboxStartDate { get { return WorkitemAssetType.GetAttributeDefinition("Timebox.BeginDate"); } }
        private IAttributeDefinition WorkitemTimeboxEndDate { get { return WorkitemAssetType.GetAttributeDefinition("Timebox.EndDate"); } }
        private IAttributeDefinition WorkitemTimeboxDuration { get { return WorkitemAssetType.GetAttributeDefinition("Timebox.Duration"); } }
        /// <summary>
        /// A multivalue relation. ProcessTaskTree splits the remaining work among these owners.
        /// </summary>
        private IAttributeDefinition WorkitemOwners { get { return WorkitemAssetType.GetAttributeDefinition("Owners"); } }
        private IAttributeDefinition WorkitemID { get { return WorkitemAssetType.GetAttributeDefinition("ID"); } }
        private IAttributeDefinition WorkitemActualsMembers { get { return WorkitemAssetType.GetAttributeDefinition("Actuals.Member"); } }
        private IAttributeDefinition WorkitemActualsValues { get { return WorkitemAssetType.GetAttributeDefinition("Actuals.Value"); } }
        private IAttributeDefinition WorkitemActualStartDate { get { return WorkitemAssetType.GetAttributeDefinition("Actuals.Date.@MinDate"); } }
        
        /// <summary>
        /// Only the story list places this definition, in the Predecessors position.
        /// </summary>
        private IAttributeDefinition StoryDependencies { get { return StoryAssetType.GetAttributeDefinition("Dependencies"); } }
        private IAttributeDefinition StoryNumber { get { return StoryAssetType.GetAttributeDefinition("Number"); } }
        /// <summary>
        /// These story columns are read through Priority, Risk, Parent and Team, so their Text
        /// cells hold those names rather than keys.
        /// </summary>
        private IAttributeDefinition StoryPriority { get { return StoryAssetType.GetAttributeDefinition("Priority.Name"); } }
        private IAttributeDefinition StoryRisk { get { return StoryAssetType.GetAttributeDefinition("Risk.Name"); } }
        private IAttributeDefinition StoryTheme { get { return StoryAssetType.GetAttributeDefinition("Parent.Name"); } }
        private IAttributeDefinition StoryTeam { get { return StoryAssetType.GetAttributeDefinition("Team.Name"); } }
        private IAttributeDefinition StoryOriginalEstimate { get { return StoryAssetType.GetAttributeDefinition("OriginalEstimate"); } }
        private IAttributeDefinition StoryEstimate { get { return StoryAssetType.GetAttributeDefinition("Estimate"); } }
        private IAttributeDefinition StoryDetailEstimate { get { return StoryAssetType.GetAttributeDefinition("DetailEstimate"); } }
        private IAttributeDefinition StoryTotalDone { get { return StoryAssetType.GetAttributeDefinition("ChildrenMeAndDown[AssetState!=\"Dead\"].Actuals.Value.@Sum"); } }
        private IAttributeDefinition StoryTotalToDo { get { return StoryAssetType.GetAttributeDefinition("ChildrenMeAndDown[AssetState!=\"Dead\"].ToDo.@Sum"); } }
        
        private IAttributeDefinition TaskNumber { get { return TaskAssetType.GetAttributeDefinition("Number"); } }
        private IAttributeDefinition TaskEstimate { get { return TaskAssetType.GetAttributeDefinition("Estimate"); } }
        private IAttributeDefinition TaskDetailEstimate { get { return TaskAssetType.GetAttributeDefinition("DetailEstimate"); } }
        /// <summary>
        /// Task and test Done columns sum every actual value logged on the item itself.
        /// </summary>
        private IAttributeDefinition TaskDone { get { return TaskAssetType.GetAttributeDefinition("Actuals.Value.@Sum"); } }
        private IAttributeDefinition TaskToDo { get { return TaskAssetType.GetAttributeDefinition("ToDo"); } }
        
        private IAttributeDefinition TestNumber { get { return TestAssetType.GetAttributeDefinition("Number"); } }
        private IAttributeDefinition TestEstimate { get { return TestAssetType.GetAttributeDefinition("Estimate"); } }
        private IAttributeDefinition TestDetailEstimate { get { return TestAssetType.GetAttributeDefinition("DetailEstimate"); } }
        private IAttributeDefinition TestDone { get { return TestAssetType.GetAttributeDefinition("Actuals.Value.@Sum"); } }
        private IAttributeDefinition TestToDo { get { return TestAssetType.GetAttributeDefinition("ToDo"); } }
        
        private IAttributeDefinition ActualValue { get { return ActualAssetType.GetAttributeDefinition("Value"); } }
        private IAttributeDefinition ActualTimebox { get { return ActualAssetType.GetAttributeDefinition("Timebox"); } }
        private IAttributeDefinition ActualScope { get { return ActualAssetType.GetAttributeDefinition("Scope"); } }
        private IAttributeDefinition ActualWorkitem { get { return ActualAssetType.GetAttributeDefinition("Workitem"); } }
        
        #endregion
        #endregion

        #region Initialization
        /// <summary>
        /// These collection properties create their object on the first read, so callers never see
        /// null.
        /// </summary>
        private Hashtable Members
        {
            get
            {
                if (_members == null)
                {
                    _members = new Hashtable();
                }
                return _members;
            }
        }

        private Hashtable ResourceMap
        {
            get
            {
                if (_resourceMap == null)
                {
                    _resourceMap = new Hashtable();
                }
                return _resourceMap;
            }
        }

        private Hashtable AttributeMap
        {
            get
            {
                if (_attributemap == null)
                {
                    _attributemap = new Hashtable();
                }
                return _attributemap;
            }
        }

        private ArrayList TaskFields
        {
            get
            {
                if (_taskfields == null)
                {
                    _taskfields = new ArrayList();
                }
                return _taskfields;
            }
        }

        private Hashtable Tasks
        {
            get
            {
                if (_tasks == null)
                {
                    _tasks = new Hashtable();
                }
                return _tasks;
            }
        }

        /// <summary>
        /// Adds ten custom columns, Text1 to Text5 and then Number1 to Number5.
        /// AppendCustomTaskAttributes must supply sources for each type in this same order.
        /// </summary>
        private void AppendCustomTaskItems()
        {
            TaskFields.Add(NumericTaskItem.Text1);
            TaskFields.Add(NumericTaskItem.Text2);
            TaskFields.Add(NumericTaskItem.Text3);
            TaskFields.Add(NumericTaskItem.Text4);
            TaskFields.Add(NumericTaskItem.Text5);
            TaskFields.Add(NumericTaskItem.Number1);
            TaskFields.Add(NumericTaskItem.Number2);
            TaskFields.Add(NumericTaskItem.Number3);
            TaskFields.Add(NumericTaskItem.Number4);
            TaskFields.Add(NumericTaskItem.Number5);
        }

        /// <summary>
        /// Appends the ten custom-column sources to list, chosen by type. Scope, timebox and plain
        /// workitem lists get none, so ProcessTaskTree's padding fills those cells with empty
        /// strings.
        /// </summary>
        private void AppendCustomTaskAttributes(IAssetType assettype, ArrayList list)
        {
            if (assettype == ScopeAssetType)
            {
                return;
            }
            
            if (assettype == TimeboxAssetType)
            {
                return;
            }

            if (assettype == WorkitemAssetType)
            {
                return;
            }
            
            if (assettype == StoryAssetType)
            {
                // Story columns in order: Number to Text1, Priority to Text2, Risk to Text3,
                // Parent name to Text4 and Team to Text5. Then OriginalEstimate goes to Number1,
                // Estimate to Number2, DetailEstimate to Number3, total done to Number4 and total
                // to-do to Number5.
                list.Add(StoryNumber);
                list.Add(StoryPriority);
                list.Add(StoryRisk);
                list.Add(StoryTheme);
                list.Add(StoryTeam);
                list.Add(StoryOriginalEstimate);
                list.Add(StoryEstimate);
                list.Add(StoryDetailEstimate);
                list.Add(StoryTotalDone);
                list.Add(StoryTotalToDo);
                return;
            }

            if (assettype == TaskAssetType)
            {
                list.Add(TaskNumber);
                // Empty strings hold the Text2 to Text5 and Number1 columns, which tasks and tests
                // don't fill, so the later columns stay aligned.
                list.Add(string.Empty);
                list.Add(string.Empty);
                list.Add(string.Empty);
                list.Add(string.Empty);
                list.Add(string.Empty);
                list.Add(TaskEstimate);
                list.Add(TaskDetailEstimate);
                list.Add(TaskDone);
                list.Add(TaskToDo);
                return;
            }

            if (assettype == TestAssetType)
            {
                // Test rows use the same layout as task rows: the number in Text1, five blank
                // cells, then the four estimate and effort values.
                list.Add(TestNumber);
                list.Add(string.Empty);
                list.Add(string.Empty);
                list.Add(string.Empty);
                list.Add(string.Empty);
                list.Add(string.Empty);
                list.Add(TestEstimate);
                list.Add(TestDetailEstimate);
                list.Add(TestDone);
                list.Add(TestToDo);
            }
        }

        /// <summary>
        /// Builds TaskFields and the per-type attribute lists together. There are ten standard
        /// columns, ten custom columns, then four that ProcessTaskTree fills, 24 in all. A second
        /// call would throw, because Hashtable.Add rejects keys already present.
        /// </summary>
        private void FillAttributeMap()
        {
            TaskFields.Add(NumericTaskItem.Name);
            TaskFields.Add(NumericTaskItem.UniqueID);
            TaskFields.Add(NumericTaskItem.Work);
            TaskFields.Add(NumericTaskItem.ActualWork);
            TaskFields.Add(NumericTaskItem.RemainingWork);
            TaskFields.Add(NumericTaskItem.Start);
            TaskFields.Add(NumericTaskItem.Duration);
            TaskFields.Add(NumericTaskItem.ActualStart);
            TaskFields.Add(NumericTaskItem.Finish);
            TaskFields.Add(NumericTaskItem.Predecessors);

            AppendCustomTaskItems();

            const string cEmptyField = "";

            // The count of columns filled in ProcessTaskTree after the attribute values. It is 4
            // here.
            int start = TaskFields.Count;
            TaskFields.Add(NumericTaskItem.OutlineLevel);
            TaskFields.Add(NumericTaskItem.OutlineNumber);
            TaskFields.Add(NumericTaskItem.WBS);
            TaskFields.Add(NumericTaskItem.Rollup);

            _projectSpecificItemsCount = TaskFields.Count - start;

            // ScopeStartDate serves as both Start and ActualStart for scope rows, and cEmptyField
            // leaves Predecessors blank.
            ArrayList scope = new ArrayList {
                ScopeName, ScopeID, ScopeWorkitemsEstimateSum, ScopeActualsValueSum, ScopeWorkitemsToDoSum,
                ScopeStartDate, ScopeDuration, ScopeStartDate, ScopeEndDate, cEmptyField};

            ArrayList timebox = new ArrayList {
                TimeboxName, TimeboxID, TimeboxWorkitemsEstimateSum, TimeboxActualsValueSum, TimeboxWorkitemsToDoSum,
                TimeboxStartDate, TimeboxDuration, TimeboxStartDate, TimeboxEndDate, cEmptyField};

            // Work item, task and test rows share one standard layout. Only the story list puts
            // StoryDependencies in the Predecessors slot.
            ArrayList workitem = new ArrayList {
                WorkitemName, WorkitemID, WorkitemChildrenDetailEstimateSum, WorkitemChildrenActualsValueSum, WorkitemChildrenToDoSum,
                WorkitemTimeboxStartDate, WorkitemTimeboxDuration, WorkitemActualStartDate, WorkitemTimeboxEndDate, cEmptyField};

            ArrayList story = new ArrayList {
                WorkitemName, WorkitemID, WorkitemChildrenDetailEstimateSum, WorkitemChildrenActualsValueSum, WorkitemChildrenToDoSum,
                WorkitemTimeboxStartDate, WorkitemTimeboxDuration, WorkitemActualStartDate, WorkitemTimeboxEndDate, StoryDependencies};

            ArrayList task = new ArrayList {
                WorkitemName, WorkitemID, WorkitemChildrenDetailEstimateSum, WorkitemChildrenActualsValueSum, WorkitemChildrenToDoSum,
                WorkitemTimeboxStartDate, WorkitemTimeboxDuration, WorkitemActualStartDate, WorkitemTimeboxEndDate, cEmptyField};

            ArrayList test = new ArrayList {
                WorkitemName, WorkitemID, WorkitemChildrenDetailEstimateSum, WorkitemChildrenActualsValueSum, WorkitemChildrenToDoSum,
                WorkitemTimeboxStartDate, WorkitemTimeboxDuration, WorkitemActualStartDate, WorkitemTimeboxEndDate, cEmptyField};

            ArrayList actual = new ArrayList {
                ActualValue, ActualTimebox, ActualScope, ActualWorkitem};

            // The member list is not a task row layout. It serves as the selection for member
            // queries in GetMembersFromScopeTree and EnsureResourceExists.
            ArrayList member = new ArrayList {
                MemberName, MemberID};

            // Afterwards the story, task and test lists hold 20 entries each, and the scope,
            // timebox and workitem lists hold 10.
            AppendCustomTaskAttributes(ScopeAssetType, scope);
            AppendCustomTaskAttributes(TimeboxAssetType, timebox);
            AppendCustomTaskAttributes(WorkitemAssetType, workitem);
            AppendCustomTaskAttributes(StoryAssetType, story);
            AppendCustomTaskAttributes(TaskAssetType, task);
            AppendCustomTaskAttributes(TestAssetType, test);

            AttributeMap.Add(ScopeAssetType.Token, scope);
            AttributeMap.Add(TimeboxAssetType.Token, timebox);
            AttributeMap.Add(WorkitemAssetType.Token, workitem);
            AttributeMap.Add(StoryAssetType.Token, story);
            AttributeMap.Add(TaskAssetType.Token, task);
            AttributeMap.Add(TestAssetType.Token, test);
            AttributeMap.Add(ActualAssetType.Token, actual);
            AttributeMap.Add(MemberAssetType.Token, member);
        }

        /// <summary>
        /// Only attribute definitions are selected. Empty placeholder strings in the map are
        /// skipped, and an unmapped type gives an empty selection.
        /// </summary>
        private AttributeSelection AttributeSelectionFromMap(IAssetType assettype)
        {
            ArrayList list = AttributeMap[assettype.Token] as ArrayList;
            AttributeSelection selection = new AttributeSelection();

            if (list == null)
            {
                return selection;
            }

            // Placeholder strings are skipped because a selection can only hold attribute
            // definitions. Their cells are written later from the list itself.
            foreach (object item in list)
            {
                if (item is IAttributeDefinition)
                {
                    selection.Add((IAttributeDefinition)item);
                }
            }

            return selection;
        }
        #endregion

        #region MPXTreeBuild

        /// <summary>
        /// Collects the members of the root scope and of every scope under it into Members. A
        /// member attached to several scopes is stored once, because keys already present are
        /// skipped.
        /// </summary>
        private void GetMembersFromScopeTree(Oid rootoid)
        {
            IQuery2 query = new Query2(rootoid, ScopeChildrenMeAndDownMembers, false);
            query.Selection = AttributeSelectionFromMap(MemberAssetType);
            query.FilterContext["$Scope"] = rootoid;

            QueryResult result = Global.ServicesFrontEnd.Retrieve(query, ServicesFrontEnd.RetrieveOptions.IgnoreQueryCache);
            foreach (Asset member in result.Assets)
            {
                if (!Members.ContainsKey(member.Oid.Token))
                {
                    Members.Add(member.Oid.Token, member);
                }
            }
        }

        private void BuildScopeTree(Oid rootoid)
        {
            
            // Only open scopes that have at least one live work item below them are kept. If the
            // selected project has none, there is no task root, and the project header and tasks
            // are skipped.
            IQuery2 query = new Query2(rootoid, ScopeChildrenMeAndDown, ScopeParent);
            query.Selection = AttributeSelectionFromMap(ScopeAssetType);
            query.Selection.Add(ScopeDescription);
            query.Filter.Exists(ScopeChildrenMeAndDownWorkitems);
            query.Filter.Exclude(ScopeAssetState, AssetState.Closed);

            QueryResult result = Global.ServicesFrontEnd.Retrieve(query, ServicesFrontEnd.RetrieveOptions.IgnoreQueryCache);
            if (result.Assets.Count == 0)
            {
                _taskRoot = null;
                return;
            }

            // The first returned asset becomes the root of the tree. RecurseAsset is given
            // WalkScopeTree as the callback for the nodes under it.
            _taskRoot = result.Assets[0];

            Global.ServicesFrontEnd.RecurseAsset(_taskRoot, WalkScopeTree);
        }

        /// <summary>
        /// Tree callback that attaches iterations and work items to each scope. Timebox and work
        /// item nodes it has added return at once. Each scope issues two retrievals, one for its
        /// timeboxes with their work items and one for its work items without a timebox.
        /// </summary>
        private void WalkScopeTree(Asset scope, Asset parent, int level, params object[] args)
        {
            
            if (scope.AssetType != ScopeAssetType)
            {
                return;
            }

            // Timeboxes from the scope's schedule are kept only if they hold at least one live
            // work item of this scope, ordered by earliest end date.
            IQuery2 timeboxquery = new Query2(scope.Oid, ScopeTimeboxes, false);
            timeboxquery.Selection = AttributeSelectionFromMap(TimeboxAssetType);
            timeboxquery.Selection.Add(TimeboxDescription);
            timeboxquery.Filter.Exists(TimeboxWorkitems);
            timeboxquery.FilterContext["$Scope"] = scope.Oid;
            timeboxquery.OrderBy = timeboxquery.OrderBy.MajorSort(TimeboxEndDate, Order.Ascending);

            // This subquery loads each timebox's live work items and links them by WorkitemParent,
            // so tasks and tests come back under their stories.
            IQuery2 workitemquery = timeboxquery.GetSubQuery(TimeboxWorkitems, WorkitemParent);

            // One merged selection covers the columns of every work item type, because a result
            // can mix stories, tasks and tests.
            AttributeSelection attsel =  AttributeSelection.Merge(AttributeSelectionFromMap(WorkitemAssetType),
                AttributeSelectionFromMap(StoryAssetType),
                AttributeSelectionFromMap(TaskAssetType),
                AttributeSelectionFromMap(TestAssetType));
            
            workitemquery.Selection = attsel;
            workitemquery.Selection.Add(WorkitemDescription);
            workitemquery.Selection.Add(WorkitemOwners);
            workitemquery.Selection.Add(WorkitemDetailEstimate);
            workitemquery.Selection.Add(WorkitemActualsValueSum);
            workitemquery.Selection.Add(WorkitemToDo);
            workitemquery.Selection.Add(WorkitemActualsMembers);
            workitemquery.Selection.Add(WorkitemActualsValues);
            // The subquery needs its own $Scope value, so that its filter also restricts items to
            // this scope.
            workitemquery.FilterContext["$Scope"] = scope.Oid;
            

            QueryResult timeboxresult = Global.ServicesFrontEnd.Retrieve(timeboxquery, ServicesFrontEnd.RetrieveOptions.IgnoreQueryCache);

            // Queries the work items attached directly to the scope, linked by parent in the same
            // way.
            IQuery2 noTimeboxWorkItemQuery = new Query2(scope.Oid, ScopeWorkitems, WorkitemParent);
            noTimeboxWorkItemQuery.Selection = attsel;
            noTimeboxWorkItemQuery.Selection.Add(WorkitemDescription);
            noTimeboxWorkItemQuery.Selection.Add(WorkitemOwners);
            noTimeboxWorkItemQuery.Selection.Add(WorkitemDetailEstimate);
            noTimeboxWorkItemQuery.Selection.Add(WorkitemActualsValueSum);
            noTimeboxWorkItemQuery.Selection.Add(WorkitemToDo);
            noTimeboxWorkItemQuery.Selection.Add(WorkitemActualsMembers);
            noTimeboxWorkItemQuery.Selection.Add(WorkitemActualsValues);
            // Only work items without an iteration are selected here. Items in an iteration arrive
            // through the timebox subquery instead, so no item is listed twice.
            noTimeboxWorkItemQuery.Filter.Include(WorkitemTimebox, Oid.Null);

            QueryResult wiresult = Global.ServicesFrontEnd.Retrieve(noTimeboxWorkItemQuery, ServicesFrontEnd.RetrieveOptions.IgnoreQueryCache);

            // The scope's children are rebuilt in a fixed order: its iterations by ascending end
            // date, then its child scopes, then work items that have no iteration. The recursion
            // then visits them in that order.
            AssetList list = new AssetList();

            // The clone is taken before Clear so the existing children can be added back. A scope
            // with no child list gets an empty one loaded so that Children can be filled.
            if (scope.Children != null)
            {
                list = scope.Children.Clone();
            }
            else
            {
                scope.LoadChildren(new AssetList());
            }

            scope.Children.Clear();

            foreach (Asset timebox in timeboxresult.Assets)
            {
                scope.Children.Add(timebox);
            }

            foreach (Asset iteration in list)
            {
                scope.Children.Add(iteration);
            }

            foreach (Asset workitem in wiresult.Assets)
            {
                scope.Children.Add(workitem);
            }
        }

        private void ProcessTaskTree(Asset node, Asset parent, int level, params object[] args)
        {
            // Callback for the second walk. It receives the MPXFile and the story-number table
            // through args, and writes one task row per mapped node, then its note and, for work
            // items, its resource assignments.
            MPXFile file = args[0] as MPXFile;
            Hashtable mpxhash = args[1] as Hashtable;

            if (file == null || mpxhash == null)
            {
                return;
            }

            // Nodes whose type has no map entry get no row.
            ArrayList attributelist = AttributeMap[node.AssetType.Token] as ArrayList;

            if (attributelist == null)
            {
                return;
            }

            TaskRecord task = new TaskRecord(file);

            // Each list entry produces exactly one cell, so task.Items.Count equals i at the top
            // of every pass.
            for (int i = 0; i < attributelist.Count; i++)
            {
                object attribute = attributelist[i];

                if (attribute == null)
                {
                    task.Items.Add(string.Empty);
                    continue;
                }

                // Placeholder strings from the map are copied into the row unchanged.
                if (attribute is string)
                {
                    task.Items.Add(attribute);
                    continue;
                }

                IAttributeDefinition attrdef = attribute as IAttributeDefinition;
                ArrayList values = new ArrayList();
                IAttribute attr = node.GetAttribute(attrdef);

                if (node.AssetType.Is(WorkitemAssetType) && attr != null)
                {
                    // task.Items.Count is the index of the column being filled, so it picks the
                    // matching TaskFields entry. This only holds while the attribute lists stay
                    // aligned with TaskFields.
                    if ((NumericTaskItem)TaskFields[task.Items.Count] == NumericTaskItem.ActualStart)
                    {
                        // A work item with no logged actuals has no minimum actual date. Its
                        // actual start falls back to its iteration's begin date.
                        if (attr.Value == null || attr.Value == DB.Null)
                        {
                            attrdef = WorkitemTimeboxStartDate;
                            attr = node.GetAttribute(attrdef);
                        }
                    }
                }

                // A missing attribute aborts the whole export, because DoExport does not catch
                // this exception.
                if (attr == null)
                {
                    throw new Exception("Asset " + node.Oid.Token + " does not have attribute " + attrdef.Token);
                }

                if (attrdef.AttributeType == AttributeType.Date)
                {
                    // Dates use the file's DateTimeFormat, and a null date becomes an empty cell.
                    DB.DateTime datetime = new DB.DateTime(attr.Value);

                    if (datetime.IsNull)
                    {
                        values.Add(string.Empty);
                    }
                    else
                    {
                        values.Add(datetime.ToDateTime().ToString(file.DateTimeFormat));
                    }
                }
                else if (attrdef.AttributeType == AttributeType.Relation)
                {
                    if (attrdef.IsMultivalue)
                    {
                        foreach (Oid value in attr.Values)
                        {
                            // By default a related asset is written as its key.
                            object obj = value.Key;

                            // Dependencies are written as the sequence numbers FillMPXHashtable
                            // gave each story. Dependencies on stories outside the exported tree
                            // are dropped.
                            if (attrdef == StoryDependencies)
                            {
                                object toadd = mpxhash[value];

                                if (toadd == null)
                                {
                                    continue;
                                }

                                obj = toadd;
                            }

                            values.Add(obj);
                        }
                    }
                    else
                    {
                        Oid value = (Oid)attr.Value;

                        // A scope whose key is 0 is written with ID -1 instead of 0.
                        if (attrdef == ScopeID && !node.Oid.IsNull && node.Oid.AssetType == ScopeAssetType &&
                            (int)node.Oid.Key == 0)
                        {
                            values.Add(-1);
                        }
                        else
                        {
                            values.Add(value.Key);
                        }
                    }
                }
                else
                {
                    // Other attribute types are written through each value's ToString when the
                    // cell is built below.
                    if (attrdef.IsMultivalue)
                    {
                        values.AddRange(attr.Values);
                    }
                    else
                    {
                        values.Add(attr.Value);
                    }
                }

                string cellText = string.Empty;

                foreach (object val in values)
                {
                    // Multivalue attributes become one comma-separated cell, and the trailing
                    // comma is trimmed below. A value list with no entries gives an empty cell.
                    cellText += val.ToString() + ",";
                }

                // Example: dependency values 3 and 7 build "3,7," and trimming leaves "3,7".
                cellText = cellText.TrimEnd(new char[] { ',' });

                // Each cell is capped at 254 characters. A comment record in the file notes every
                // value that was cut.
                if (cellText.Length > _V1_MaxValueLength)
                {
                    LogComment(file, "Truncating " + attrdef.Token + ". " + cellText.Length + " > " + _V1_MaxValueLength);
                    cellText = cellText.Substring(0, _V1_MaxValueLength);
                }

                task.Items.Add(cellText);
            }

            // The root has no parent, so its pair key starts with the token of Oid.Null.
            string parentToken = parent == null ? Oid.Null.Token : parent.Oid.Token;
            string combinedToken = parentToken + "$" + node.Oid.Token;

            // The lookup uses this node's own parent$node key, not the parent's key, so parentWbs
            // is empty unless the same pair was visited before; the WBS normally stays the bare
            // counter.
            string parentWbs = (Tasks[combinedToken] as string) ?? string.Empty;
            // The counter is the number of tasks already recorded, so it is taken before this node
            // is added. Example: with 3 entries recorded and a parent WBS of "1.2", this node gets
            // "1.2.3".
            string wbscounter = Tasks.Count.ToString();
            // Example: the first row walked finds Tasks empty and gets outline number "0" and WBS
            // "0". The next row gets "1".
            string wbs = parentWbs == string.Empty ? wbscounter : parentWbs + "." + wbscounter;

            // A repeat visit of the same parent$node pair must produce the same WBS. Otherwise the
            // export fails rather than emitting two numbers for one task.
            if (Tasks.ContainsKey(combinedToken))
            {
                if (wbs != Tasks[combinedToken] as string)
                {
                    throw new Exception("Trying to add multiple WBS names to list. (" + node.Oid.Token + ")(" + wbs + ")(" + combinedToken + ")(" + Tasks[combinedToken] + ")");
                }
            }
            else
            {
                Tasks.Add(combinedToken, wbs);
            }

            // Pads the row with empty cells up to the project-specific columns, so scope and
            // timebox rows with fewer custom attributes still line up. The last four columns are
            // outline level, outline number, WBS and rollup, in the order FillAttributeMap added
            // them.
            while (TaskFields.Count - _projectSpecificItemsCount > task.Items.Count)
            {
                task.Items.Add(string.Empty);
            }

            // Level is the recursion depth passed in by RecurseAsset, and it fills the
            // OutlineLevel column.
            task.Items.Add(level);
            task.Items.Add(wbscounter);
            task.Items.Add(wbs);

            // The Rollup cell is 1 for scope and timebox rows, marking them as summary rows, and 0
            // for every work item.
            if (node.AssetType == ScopeAssetType || node.AssetType == TimeboxAssetType)
            {
                task.Items.Add(1);
            }
            else
            {
                task.Items.Add(0);
            }

            // Every task row must have exactly one cell per column declared in the task table
            // definition, or the MPX columns shift.
            if (task.Items.Count != TaskFields.Count)
            {
                throw new Exception("Task Item Count does not match Task Fields Count.");
            }

            file.Add(task);

            // Description is looked up on the node's own type, so each type needs a Description
            // attribute that was selected when its node was loaded.
            IAttributeDefinition description = node.AssetType.GetAttributeDefinition("Description");

            // The description HTML becomes plain text. Breaks turn into newlines and other tags
            // into spaces, then every line break becomes the 0x7F character and the text is cut to
            // 8000 characters.
            if (node.GetAttribute(description).Value != DB.Null)
            {
                TaskNoteRecord note = new TaskNoteRecord(file);
                string value = node.GetAttribute(description).Value.ToString();

                if (value != null)
                {
                    note.Text = _rxTag.Replace(_rxBr.Replace(value, "\n"), " ")
                                        .Replace("\r\n", "\n").Replace('\r', '\n').Replace('\n', '\u007F')
                                        .Replace("&nbsp;", " ")
                                        .Truncate(8000);

                    task.Note = note;
                }
            }

            // Scopes and timeboxes are summary rows and get no resource assignments.
            if (node.AssetType == ScopeAssetType || node.AssetType == TimeboxAssetType)
            {
                return;
            }

            IList owners = node.GetAttribute(WorkitemOwners).Values;
            DB.Real todo = new DB.Real(node.GetAttribute(WorkitemToDo).Value);
            DB.Real estimate = new DB.Real(node.GetAttribute(WorkitemDetailEstimate).Value);
            DB.Real done = new DB.Real(node.GetAttribute(WorkitemActualsValueSum).Value);
            object duration = node.GetAttribute(WorkitemTimeboxDuration).Value;

            if (todo.IsNull)
            {
                if (!estimate.IsNull && done.IsNull)
                {
                    todo = estimate;
                }
                else if (!estimate.IsNull && !done.IsNull)
                {
                    todo = new DB.Real(estimate.ToDouble() - done.ToDouble());
                }
            }

            double todoperresource = 0;

            // Remaining work is split evenly among owners. Example: 6 hours and 3 owners gives 2
            // hours each. With no owners, nothing is split.
            if (!todo.IsNull && owners.Count > 0)
            {
                todoperresource = todo.ToDouble() / owners.Count;
            }

            IList actualmembers = node.GetAttribute(WorkitemActualsMembers).Values;
            IList actualvalues = node.GetAttribute(WorkitemActualsValues).Values;
            Hashtable assignments = new Hashtable();

            // Each owner is turned into a resource first if needed, then given an assignment
            // planned at its share of the remaining work.
            foreach (Oid owner in owners)
            {
                if ((int)owner.Key >= _V1_MAX_OWNER_KEY)
                {
                    continue;
                }

                EnsureResourceExists(owner, file);

                ResourceAssignmentRecord resource = new ResourceAssignmentRecord(file);
                resource.ID = (string)ResourceMap[owner.Key.ToString()];
                resource.PlannedWork = todoperresource;
                resource.Work = todoperresource;
                resource.ActualWork = 0;
                // Units is hours per owner divided by 8-hour days over the iteration length.
                // Example: 16 hours over 4 days gives 0.5. A zero result falls back to a full unit
                // below.
                resource.Units = duration == DB.Null ? 0 : todoperresource / 8 / ((Duration)duration).Days;

                if (resource.Units == 0)
                {
                    resource.Units = 1.0;
                }

                // Hashtable.Add throws on a key already present, so an owner token listed twice
                // would abort the export here.
                assignments.Add(owner.Token, resource);
            }

            // Logged effort is added per member on top of the planned assignment. Members who
            // logged time without owning the item get their own assignment with no planned work.
            for (int i = 0; i < actualmembers.Count; i++)
            {
                Oid oid = (Oid)actualmembers[i];

                if ((int)oid.Key >= _V1_MAX_OWNER_KEY)
                {
                    continue;
                }

                // actualmembers and actualvalues are read as parallel lists, matched by index.
                DB.Real actvalue = new DB.Real(actualvalues[i]);

                if (actvalue.IsNull)
                {
                    continue;
                }

                // Example: an owner planned at 4 hours who logged 3 ends with PlannedWork 4, Work
                // 7 and ActualWork 3.
                ResourceAssignmentRecord resource = assignments[oid.Token] as ResourceAssignmentRecord;

                if (resource == null)
                {
                    resource = new ResourceAssignmentRecord(file);
                    resource.ID = (string)ResourceMap[oid.Key.ToString()];
                    resource.PlannedWork = 0;
                    resource.Work = 0;
                    resource.ActualWork = 0;

                    assignments.Add(oid.Token, resource);
                }

                // Logged time resets Units to 1, replacing any value computed in the owner loop.
                resource.Units = 1;
                resource.Work += actvalue.ToDouble();
                resource.ActualWork += actvalue.ToDouble();
            }

            // Assignments follow the Hashtable's enumeration order, not the order of the owners.
            task.Assignments.AddRange(assignments.Values);
        }
        #endregion

        #region MPXFile
        /// <summary>
        /// The non-greedy pattern removes one tag at a time. Singleline lets a tag that spans line
        /// breaks match as one tag.
        /// </summary>
        private static readonly Regex _rxTag = new Regex("<.+?>", RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Matches br tags written as &lt;br&gt;, &lt;br/&gt; or &lt;br /&gt; in any letter case.
        /// </summary>
        private static readonly Regex _rxBr = new Regex(@"<br\s*/?>",
                                                RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Each comment is prefixed with "#V1# " and added at the current position in the record
        /// sequence. A truncation note therefore comes before the task row it describes, since that
        /// row is added to the file only after all its cells are built.
        /// </summary>
        private static void LogComment(MPXFile file, string comment)
        {
            CommentRecord record = new CommentRecord(file);

            comment = "#V1# " + comment;

            record.Message = comment;

            file.Add(record);
        }

        /// <summary>
        /// The hours record is attached to the calendar's Hours list rather than added to the file
        /// directly.
        /// </summary>
        private void AddHourRecord(BaseCalendarDefinitionRecord cal, DayOfWeek d, MPXFile file)
        {
            BaseCalendarHoursRecord record = new BaseCalendarHoursRecord(file);
            record.Day = d;
            cal.Hours.Add(record);
        }

        /// <summary>
        /// The creation and date-time settings records are added with whatever values their
        /// constructors give them.
        /// </summary>
        private void SetCreation(MPXFile file)
        {
            CreationRecord record = new CreationRecord(file);
            file.Add(record);
        }

        private void SetDefaults(MPXFile file)
        {
            DefaultSettingsRecord record = new DefaultSettingsRecord(file);
            // 56 hours per week matches the calendar below, which marks Saturday and Sunday as
            // working days.
            record.HoursPerWeek = 56;
            file.Add(record);
        }

        private void SetDateTime(MPXFile file)
        {
            DateTimeSettingsRecord record = new DateTimeSettingsRecord(file);
            file.Add(record);
        }

        /// <summary>
        /// Saturday and Sunday are flagged as working days in addition to the record's defaults.
        /// All seven days then get an hours record.
        /// </summary>
        private void SetCalendar(MPXFile file)
        {
            BaseCalendarDefinitionRecord record = new BaseCalendarDefinitionRecord(file);
            record.Name = _V1_CalendarName;
            record.Sunday = true;
            record.Saturday = true;

            file.Add(record);

            AddHourRecord(record, DayOfWeek.Sunday, file);
            AddHourRecord(record, DayOfWeek.Monday, file);
            AddHourRecord(record, DayOfWeek.Tuesday, file);
            AddHourRecord(record, DayOfWeek.Wednesday, file);
            AddHourRecord(record, DayOfWeek.Thursday, file);
            AddHourRecord(record, DayOfWeek.Friday, file);
            AddHourRecord(record, DayOfWeek.Saturday, file);
        }

        /// <summary>
        /// The header's start date comes from the root scope's begin date and is left unset when
        /// that date is null. The project name comes from the root scope.
        /// </summary>
        private void SetProject(MPXFile file)
        {
            if (_taskRoot == null)
            {
                return;
            }

            DB.DateTime startdate = new DB.DateTime(_taskRoot.GetAttribute(ScopeStartDate).Value);
            ProjectHeaderRecord record = new ProjectHeaderRecord(file);

            if (!startdate.IsNull)
            {
                record.StartDate = startdate.ToDateTime();
            }

            record.Calendar = _V1_CalendarName;
            record.ProjectName = _taskRoot.GetAttribute(ScopeName).Value.ToString();

            file.Add(record);
        }

        /// <summary>
        /// The resource table declares four columns: UniqueID, ID, Name and BaseCalendar.
        /// AddResouce writes each resource's cells in that same order.
        /// </summary>
        private void SetMembers(MPXFile file)
        {
            GetMembersFromScopeTree(_selectedAsset.Oid);

            NumericResourceTableDefinitionRecord record = new NumericResourceTableDefinitionRecord(file);

            // Convert.ToInt32 gives the numeric code of each column as it is written to the table
            // definition.
            record.Items.Add(Convert.ToInt32(NumericResourceItem.UniqueID));
            record.Items.Add(Convert.ToInt32(NumericResourceItem.ID));
            record.Items.Add(Convert.ToInt32(NumericResourceItem.Name));
            record.Items.Add(Convert.ToInt32(NumericResourceItem.BaseCalendar));

            file.Add(record);

            // Members are enumerated in Hashtable key order, and resource IDs are handed out in
            // that order.
            foreach (string oid in Members.Keys)
            {
                Asset member = Members[oid] as Asset;

                if (member == null)
                {
                    continue;
                }

                AddResouce(file, member);
            }
        }

        private void AddResouce(MPXFile file, Asset member)
        {
            // Keys at int.MaxValue or above are skipped here, and in the owner and actuals loops,
            // so no resource or assignment exists for them.
            if ((int)member.Oid.Key >= _V1_MAX_OWNER_KEY)
            {
                return;
            }

            // Resource IDs run 1, 2, 3 in the order members are added. ResourceMap maps a member
            // key to that ID for the assignments.
            int newresouceid = ResourceMap.Count + 1;

            ResourceRecord resrecord = new ResourceRecord(file);

            // The member key fills UniqueID, which EnsureResourceExists later searches to tell
            // whether the resource already exists.
            resrecord.Items.Add(member.Oid.Key.ToString());
            resrecord.Items.Add(newresouceid);
            resrecord.Items.Add(member.GetAttribute(MemberName).Value.ToString());
            resrecord.Items.Add(_V1_CalendarName);

            file.Add(resrecord);

            ResourceMap.Add(member.Oid.Key.ToString(), newresouceid.ToString());
        }

        /// <summary>
        /// Owners who aren't members of the scope tree are fetched and added as resources when
        /// first met. This way every assignment has a resource ID.
        /// </summary>
        private void EnsureResourceExists(Oid member, MPXFile file)
        {
            // The lookup is by UniqueID, the member key as text.
            ResourceRecord rr = file.FindResource(NumericResourceItem.UniqueID, member.Key.ToString());

            if (rr != null)
            {
                return;
            }

            // Loads the single member with the member map's attributes, so its name is available
            // to AddResouce.
            Asset m = Global.ServicesFrontEnd.Retrieve(member, AttributeSelectionFromMap(MemberAssetType));

            AddResouce(file, m);
        }

        /// <summary>
        /// Writes the task table definition from TaskFields, then walks the tree twice from
        /// _taskRoot.
        /// </summary>
        private void SetTasks(MPXFile file)
        {
            if (_taskRoot == null)
            {
                return;
            }

            NumericTaskTableDefinitionRecord record = new NumericTaskTableDefinitionRecord(file);

            foreach (object o in TaskFields)
            {
                record.Items.Add(Convert.ToInt32(o));
            }

            file.Add(record);

            Counter counter = new Counter();
            Hashtable mpxhash = new Hashtable();
            Global.ServicesFrontEnd.RecurseAsset(_taskRoot, FillMPXHashtable, counter, mpxhash);
            // Story numbers must all exist before any task row is written, because a story can
            // depend on one that appears later in the tree.
            Global.ServicesFrontEnd.RecurseAsset(_taskRoot, ProcessTaskTree, file, mpxhash);
        }

        /// <summary>
        /// Callback for the first walk. It gives sequence numbers to nodes and records them for
        /// stories only.
        /// </summary>
        private void FillMPXHashtable(Asset node, Asset parent, int level, params object[] args)
        {
            Counter counter = args[0] as Counter;
            Hashtable mpxhash = args[1] as Hashtable;

            if (counter == null)
            {
                // Both tables must arrive through args, and a missing one aborts the walk.
                throw new ArgumentNullException("counter");
            }

            if (mpxhash == null)
            {
                throw new ArgumentNullException("mpxhash");
            }

            ArrayList attributelist = AttributeMap[node.AssetType.Token] as ArrayList;

            if (attributelist == null)
            {
                return;
            }

            // Every exported node takes a number, in the same traversal order ProcessTaskTree
            // uses, but only stories are recorded. This keeps dependency numbers matching the task
            // order.
            int item = counter.Increment();
            if (node.AssetType == StoryAssetType)
            {
                // Example: if the root scope takes 1, its first timebox 2 and a story 3, the story
                // is recorded as 3. Adding the same story twice would throw.
                mpxhash.Add(node.Oid, item);
            }
        }

        #endregion
        #region ExportInvoke
        /// <summary>
        /// Builds the attribute map first, because every later query takes its selection from it.
        /// The scope must exist, or indexing an empty result throws.
        /// </summary>
        public ExportMPXTool(Oid ScopeOid)
        {
            // The attribute map must exist before the query below and before every later query
            // built from it.
            FillAttributeMap();

            IQuery2 query = new Query2(ScopeOid);
            query.Selection.Add(ScopeName);
            // Only the scope name is selected, because the asset is used for its Oid.
            QueryResult result = ElviRa.Web.Global.ServicesFrontEnd.Retrieve(query, ElviRa.Web.ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ElviRa.Web.ServicesFrontEnd.RetrieveOptions.IgnoreQueryCache);
            _selectedAsset = result.Assets[0];
        }

        /// <summary>
        /// Records are added in MPX order: creation, defaults, date settings, calendar, project
        /// header, resources, then tasks. The scope tree must be built first, because the header
        /// and tasks read _taskRoot.
        /// </summary>
        public void DoExport()
        {
            MPXFile file = new MPXFile();
            // The tree must exist before SetProject and SetTasks, which both read _taskRoot.
            BuildScopeTree(_selectedAsset.Oid);

            SetCreation(file);
            SetDefaults(file);
            SetDateTime(file);
            SetCalendar(file);
            SetProject(file);
            // Members are written before tasks, so ResourceMap already holds their IDs when the
            // assignments look them up.
            SetMembers(file);
            SetTasks(file);
            MemoryStream mem = new MemoryStream();
            // The file is encoded with the localized code page, not UTF-8.
            StreamWriter sw = new StreamWriter(mem, Encoding.GetEncoding(Global.Loc.CodePage));
            file.Render(sw);
            // Closing the writer flushes its buffered text into the memory stream. ToArray must
            // come after this step, or the last characters would be missing.
            sw.Close();
            // The rendered bytes are passed to the download wrapper, which is then run.
            DownloadMPXInfo download = new DownloadMPXInfo(mem.ToArray());
            download.Execute();
        }
        #endregion

        /// <summary>
        /// One instance is passed through RecurseAsset's args, so the count carries over from one
        /// callback to the next. The first Increment returns 1.
        /// </summary>
        private class Counter
        {
            private int _i;
            public int Increment()
            {
                return ++_i;
            }
        }
    }
}
