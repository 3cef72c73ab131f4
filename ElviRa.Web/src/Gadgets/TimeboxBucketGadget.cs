/*
 * Renders one timebox as a bucket in a planning view. It has a title bar with a link, an expand
 * toggle and an action menu, then a date and progress summary. Below that it shows either one row
 * per primary workitem (expanded) or aggregate counts and estimates (collapsed). All data comes
 * from TimeboxAsset, which uses BucketAsset when set and otherwise queries the timebox named by
 * the "Timebox" parameter; ModifyBucketQuery selects the attributes and, when expanded, the
 * primary workitems are loaded as children. The expanded state is stored in the user's
 * ExpandedIterationBuckets list, which InternalConfigure updates from the "Expand" parameter. That
 * list must be settled before TimeboxAsset is first read, because children are only loaded when
 * the asset is first cached.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.Mvc;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Filters;
using ElviRa.Web.Settings;
using ElviRa.EntityStorage;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Gadgets {
    [Settings(typeof(StubSettings))]
    public class TimeboxBucketGadget : BucketGadget {
        /// <summary>
        /// Filled from the "Timebox" parameter on first read and reused afterwards.
        /// </summary>
        private Oid _timeboxOid;
        /// <summary>
        /// Cached timebox asset; it gets its children loaded only when it is first assigned.
        /// </summary>
        private Asset _timeboxAsset;
        private IColumnManagerColumn _jeopardyColumn;
        /// <summary>
        /// Null when the request carries no "Expand" parameter, true when expanding and false when
        /// collapsing; set by InternalConfigure.
        /// </summary>
        private bool? _expandState;
        private readonly ITextLinkBuilder _textLinkBuilder;

        public TimeboxBucketGadget(ITextLinkBuilder textLinkBuilder) {
            _textLinkBuilder = textLinkBuilder;
        }

        private Oid TimeboxOid {
            get {
                if(_timeboxOid == null) {
                    // The parameter is cast to string, so it must hold an oid token; a value of
                    // another type throws here.
                    _timeboxOid = Oid.FromToken((string) Parameters["Timebox"], MetaModel);
                }
                return _timeboxOid;
            }
        }

        /// <summary>
        /// These static definitions are looked up again on every access; none of them is cached.
        /// </summary>
        private static IAssetType TimeboxType { get { return Helper.ToAssetType("Timebox"); } }
        private static IAttributeDefinition TimeboxName { get { return TimeboxType.GetAttributeDefinition("Name"); } }
        private static IAttributeDefinition TimeboxAssetState { get { return TimeboxType.GetAttributeDefinition("AssetState"); } }
        private static IAttributeDefinition TimeboxBeginDate { get { return TimeboxType.GetAttributeDefinition("BeginDate"); } }
        private static IAttributeDefinition TimeboxEndDate { get { return TimeboxType.GetAttributeDefinition("EndDate"); } }
        /// <summary>
        /// Sums Estimate over non-Dead primary workitems limited by both $Scope and $Team;
        /// CreateSummary shows this as the total.
        /// </summary>
        private static IAttributeDefinition TimeboxScopedTotalEstimate { get { return TimeboxType.GetAttributeDefinition("Workitems:PrimaryWorkitem[AssetState!=\"Dead\";Scope=$Scope;Team=$Team].Estimate.@Sum"); } }
        private static IAttributeDefinition TimeboxStoryCount { get { return TimeboxType.GetAttributeDefinition("Workitems:Story[AssetState!=\"Dead\";Scope=$Scope;Team=$Team].@Count"); } }
        private static IAttributeDefinition TimeboxTotalStoryEstimate { get { return TimeboxType.GetAttributeDefinition("Workitems:Story[AssetState!=\"Dead\";Scope=$Scope;Team=$Team].Estimate.@Sum"); } }
        private static IAttributeDefinition TimeboxDefectCount { get { return TimeboxType.GetAttributeDefinition("Workitems:Defect[AssetState!=\"Dead\";Scope=$Scope;Team=$Team].@Count"); } }
        private static IAttributeDefinition TimeboxTotalDefectEstimate { get { return TimeboxType.GetAttributeDefinition("Workitems:Defect[AssetState!=\"Dead\";Scope=$Scope;Team=$Team].Estimate.@Sum"); } }
        /// <summary>
        /// Unlike the scoped total above, this has no Scope term and sums over the team only;
        /// CreateContent uses it for the target delta.
        /// </summary>
        private static IAttributeDefinition TimeboxTotalEstimate { get { return TimeboxType.GetAttributeDefinition("Workitems:PrimaryWorkitem[AssetState!=\"Dead\";Team=$Team].Estimate.@Sum"); } }
        private static IAttributeDefinition TimeboxTotalEstimatedDone { get { return TimeboxType.GetAttributeDefinition("Workitems[AssetState!=\"Dead\";Scope=$Scope;Team=$Team].EstimatedDone.@Sum"); } }
        private static IAttributeDefinition TimeboxTotalToDo { get { return TimeboxType.GetAttributeDefinition("Workitems[AssetState!=\"Dead\";Scope=$Scope;Team=$Team].ToDo.@Sum"); } }
        /// <summary>
        /// Sums recorded Actuals rather than workitem fields; CreateSummary uses it as the done
        /// value when effort tracking is on.
        /// </summary>
        private static IAttributeDefinition TimeboxTotalDone { get { return TimeboxType.GetAttributeDefinition("Actuals[Scope=$Scope;Team=$Team].Value.@Sum"); } }
        private static IAttributeDefinition TimeboxTargetEstimate { get { return TimeboxType.GetAttributeDefinition("TargetEstimate"); } }
        private static IAttributeDefinition TimeboxPrimaryWorkitems { get { return TimeboxType.GetAttributeDefinition("Workitems:PrimaryWorkitem"); } }
        private static IOperation TimeboxActivate { get { return TimeboxType.GetOperation("Activate"); } }
        private static IOperation TimeboxReactivate { get { return TimeboxType.GetOperation("Reactivate"); } }
        /// <summary>
        /// The menu's "Inactivate" entry is backed by the Close operation.
        /// </summary>
        private static IOperation TimeboxInactivate { get { return TimeboxType.GetOperation("Close"); } }
        private static IOperation TimeboxMakeFuture { get { return TimeboxType.GetOperation("MakeFuture"); } }
        private static IOperation TimeboxDelete { get { return TimeboxType.GetOperation("Delete"); } }
        /// <summary>
        /// Each validator attribute holds a boolean saying whether its operation is currently
        /// allowed; CreateActionMenu reads them to decide which menu entries to show.
        /// </summary>
        private static IAttributeDefinition TimeboxCanActivate { get { return TimeboxActivate.ValidatorAttribute; } }
        private static IAttributeDefinition TimeboxCanReactivate { get { return TimeboxReactivate.ValidatorAttribute; } }
        private static IAttributeDefinition TimeboxCanInactivate { get { return TimeboxInactivate.ValidatorAttribute; } }
        private static IAttributeDefinition TimeboxCanMakeFuture { get { return TimeboxMakeFuture.ValidatorAttribute; } }
        private static IAttributeDefinition TimeboxCanDelete { get { return TimeboxDelete.ValidatorAttribute; } }
        private static IAttributeDefinition TimeboxIsReadOnly { get { return TimeboxType.GetAttributeDefinition("IsReadOnly"); } }

        //child types
        private static IAssetType PrimaryWorkitemType { get { return TimeboxPrimaryWorkitems.RelatedAssetType; } }
        /// <summary>
        /// Sort key for the expanded child rows, ascending.
        /// </summary>
        private static IAttributeDefinition PrimaryWoritemOrder { get { return PrimaryWorkitemType.GetAttributeDefinition("Order"); } }
        private static IAttributeDefinition PrimaryWorkitemName { get { return PrimaryWorkitemType.GetAttributeDefinition("Name"); } }
        private static IAttributeDefinition PrimaryWorkitemEstimate { get { return PrimaryWorkitemType.GetAttributeDefinition("Estimate"); } }
        private static IAttributeDefinition PrimaryWorkitemIsInactive { get { return PrimaryWorkitemType.GetAttributeDefinition("IsInactive"); } }

        private Asset TimeboxAsset {
            get {
                if(_timeboxAsset == null) {
                    // If BucketAsset is null the timebox is queried by its oid.
                    _timeboxAsset = BucketAsset ?? QueryForTimebox();
                    // Runs for either source, so an externally supplied asset also gets its
                    // children when the bucket is expanded.
                    IncludeChildrenIfNeeded(_timeboxAsset);
                }
                return _timeboxAsset;
            }
        }

        private Asset QueryForTimebox() {
            var timeboxQuery = new Query2(TimeboxOid);
            ModifyBucketQuery(timeboxQuery, FilterMeta);
            IncludeChildrenIfNeeded(timeboxQuery);
            // Only the first returned asset is used, so the query is expected to return the
            // timebox itself.
            return DataRetriever.Retrieve(timeboxQuery).Assets[0];
        }

        /// <summary>
        /// Selects every timebox attribute that the render methods read: title, state, dates,
        /// aggregates, validators and read-only flag. An attribute newly read elsewhere must be
        /// added here, or assets built from this query will lack it. It is static and uses no
        /// instance state; it takes the filter meta as an argument.
        /// </summary>
        public static void ModifyBucketQuery(IQuery2 timeboxQuery, IFilterMeta filterMeta) {
            timeboxQuery.Selection.Add(TimeboxName);
            timeboxQuery.Selection.Add(TimeboxAssetState);
            timeboxQuery.Selection.Add(TimeboxIsReadOnly);
            timeboxQuery.Selection.Add(TimeboxBeginDate);
            timeboxQuery.Selection.Add(TimeboxEndDate);
            timeboxQuery.Selection.Add(TimeboxScopedTotalEstimate);
            timeboxQuery.Selection.Add(TimeboxStoryCount);
            timeboxQuery.Selection.Add(TimeboxTotalStoryEstimate);
            timeboxQuery.Selection.Add(TimeboxDefectCount);
            timeboxQuery.Selection.Add(TimeboxTotalDefectEstimate);
            timeboxQuery.Selection.Add(TimeboxTotalEstimate);
            timeboxQuery.Selection.Add(TimeboxTargetEstimate);
            timeboxQuery.Selection.Add(TimeboxTotalEstimatedDone);
            timeboxQuery.Selection.Add(TimeboxTotalToDo);
            timeboxQuery.Selection.Add(TimeboxTotalDone);
            timeboxQuery.Selection.Add(TimeboxCanActivate);
            timeboxQuery.Selection.Add(TimeboxCanReactivate);
            timeboxQuery.Selection.Add(TimeboxCanInactivate);
            timeboxQuery.Selection.Add(TimeboxCanMakeFuture);
            timeboxQuery.Selection.Add(TimeboxCanDelete);

            // permissions filters
            Util.Filters.ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta).ModifyQuery(timeboxQuery);
            Util.Filters.ApplicatorManager.Planning_IterationCommon_Team(filterMeta).ModifyQuery(timeboxQuery);
        }

        /// <summary>
        /// Adds the children as a subquery of the timebox query, so they come back in one
        /// retrieval.
        /// </summary>
        private void IncludeChildrenIfNeeded(IQuery2 parentQuery) {
            if(!IsExpanded) {
                return;
            }

            var subquery = parentQuery.GetSubQuery(TimeboxPrimaryWorkitems, false);
            ModifyChildrenQuery(subquery);
        }

        /// <summary>
        /// Skips loading when the bucket is collapsed or the children are already present, for
        /// example when the query overload already fetched them.
        /// </summary>
        private void IncludeChildrenIfNeeded(Asset parentAsset) {
            if(!IsExpanded || parentAsset.Children != null) {
                return;
            }

            // Separate query rooted at the timebox oid, retrieving only its primary workitems.
            var subQuery = new Query2(parentAsset.Oid, TimeboxPrimaryWorkitems, false);
            ModifyChildrenQuery(subQuery);
            parentAsset.LoadChildren(DataRetriever.Retrieve(subQuery).Assets);
        }

        /// <summary>
        /// Shapes the child query used by both IncludeChildrenIfNeeded overloads, so expanded rows
        /// look the same whichever way they were loaded.
        /// </summary>
        private void ModifyChildrenQuery(IQuery2 subquery) {
            subquery.Selection.Add(PrimaryWorkitemEstimate);
            subquery.Selection.Add(PrimaryWorkitemName);
            subquery.Selection.Add(PrimaryWorkitemIsInactive);
            // The jeopardy column's attributes are selected so that GetColumnContents can render
            // its cell for each child.
            subquery.Selection.Add(JeopardyColumn.Attributes);
            subquery.Selection.Add(subquery.AssetType.ScopeRelation);
            // Assigning Filter2 replaces any filter the subquery already had; it drops Dead items
            // and limits to the current team and scope.
            subquery.Filter2 = new QueryFilter2("AssetState!='Dead';Team=$Team;Scope=$Scope",
                PrimaryWorkitemType);

            var concreteTypes = new List<IAssetType>();
            // Only concrete workitem types visible to the user are kept, and the filter term below
            // restricts children to those types.
            foreach(var type in PrimaryWorkitemType.ConcreteAssetTypes) {
                if(VisibilityManager.IsVisible(type)) {
                    concreteTypes.Add(type);
                }
            }
            subquery.Filter2.AddOperatorTerm(OpType.Equal, true, PrimaryWorkitemType.GetAttributeDefinition("AssetType"), concreteTypes);

            // MajorSort puts Order ahead of any existing sort keys.
            subquery.OrderBy = subquery.OrderBy.MajorSort(PrimaryWoritemOrder, Order.Ascending);

            //permissions filters
            Util.Filters.ApplicatorManager.Common_FilterContext_Scope_ScopeContext(FilterMeta)
                .ModifyQuery(subquery);
            // Same permission filters as the timebox query, applied here to the children.
            Util.Filters.ApplicatorManager.Planning_IterationCommon_Team(FilterMeta)
                .ModifyQuery(subquery);
        }

        private IColumnManagerColumn JeopardyColumn {
            // Looked up once per gadget instance and reused for every child row.
            get { return _jeopardyColumn ?? (_jeopardyColumn = ColumnManager.GetColumn("Jeopardy")); }
        }

        /// <summary>
        /// Reads the user's settings on every call; FindOrCreateCustomSettings creates the settings
        /// object if it does not exist yet.
        /// </summary>
        private bool IsExpanded { get { return FindOrCreateCustomSettings().ExpandedIterationBuckets.Contains(TimeboxOid); } }
        /// <summary>
        /// True only when this request explicitly asked to expand.
        /// </summary>
        private bool IsExpanding { get { return _expandState != null && _expandState.Value; } }
        /// <summary>
        /// True only when this request explicitly asked to collapse.
        /// </summary>
        private bool IsCollapsing { get { return _expandState != null && !_expandState.Value; } }

        protected override ICompositeRenderable TopLevelElement {
            get {
                // SetParameters runs before anything reads Parameters or TimeboxOid.
                SetParameters();

                var div = new V1Div("dragzone");
                AddStandardAttributes(div);
                // The gadget listens on its timebox token and exposes that channel on the div as
                // SourceSyncChannel.
                RegisterSync(TimeboxOid.Token);
                div.Attributes.Add("SourceSyncChannel", TimeboxOid.Token);

                // A request that only toggles expansion announces nothing. Other requests announce
                // on the caller's SourceSyncChannel, if one was given, and always on "GadgetSync".
                if(!IsExpanding && !IsCollapsing) {
                    if(Parameters["SourceSyncChannel"] != null) {
                        AnnounceSync((string) Parameters["SourceSyncChannel"]);
                    }
                    AnnounceSync("GadgetSync");
                }

                AddDragAttributes(div);

                // IsExpanded decides between per-workitem rows and aggregate figures.
                div.AddControl(
                    CreateTitleBar(),
                    CreateSummary(),
                    IsExpanded ? CreateExpandedContent() : CreateContent()
                );
                return div;
            }
        }

        private void AddDragAttributes(V1ControlRenderer div) {
            // A closed timebox is marked with _v1_closed and gets no drag-start handlers. The
            // asset, type and drop-target attributes below are added in both cases.
            if(IsTimeboxClosed) {
                div.Attributes.Add("_v1_closed", "true");
            } else {
                ScriptSite.Uses("V1.Html.Drag");
                div.Attributes.Add("onmousedown","V1.Html.Drag.Start(event, this)");
                div.Attributes.Add("ondragdrop","V1Next.Gadgets.TimeboxBucket.DragDrop(this, drag)");
                div.Attributes.Add("dragsourceimgsrc", "V1.Gadgets.GetDragIcon(drag.sourceelement)");
            }

            div.Attributes.Add("_v1_asset", TimeboxOid.Token);
            div.Attributes.Add("_v1_type", TimeboxType.Token);
            // The drop-target script is given the types Story, Defect and TestSet.
            div.Attributes.Add("dragtarget", "V1.Gadgets.Grid.DragTargetOn(this,drag,pagex,pagey,{Story:true,Defect:true,TestSet:true})");

            ScriptSite.Uses("V1.Gadgets.Grid");
        }

        private UserSettingsCustomization FindOrCreateCustomSettings() {
            // Returns the existing customization if there is one, otherwise creates a new one
            // under the same id.
            return UserEntitySpace.Exists<UserSettingsCustomization>(UIFactory.UserSettingsCustomizationId) ?
                UserEntitySpace.Get<UserSettingsCustomization>(UIFactory.UserSettingsCustomizationId) :
                UserEntitySpace.New<UserSettingsCustomization>(UIFactory.UserSettingsCustomizationId);
        }

        protected override void InternalConfigure() {
            base.InternalConfigure();

            // The parameter is cast to bool?, so it must be a boolean or absent.
            var expandingState = (bool?) Parameters["Expand"];
            if(expandingState != null) {
                Parameters.Remove("Expand");
                var buckets = FindOrCreateCustomSettings().ExpandedIterationBuckets;
                // Removed first so there are no duplicates, and so that a later Add moves the
                // timebox to the end of the list; a collapse request stops here.
                buckets.Remove(TimeboxOid);

                if(expandingState.Value) {
                    buckets.Add(TimeboxOid);

                    // Keeps at most 10 expanded buckets by dropping the oldest from the front. For
                    // example, 10 entries plus a new expand gives 11, and the entry at index 0 is
                    // removed.
                    while(buckets.Count > 10) {
                        buckets.RemoveAt(0);
                    }
                }
            }

            // Stored even when null, which marks a plain render with no expand or collapse.
            _expandState = expandingState;
        }

        /// <summary>
        /// Each state check reads TimeboxAsset, so the first one may trigger the timebox query.
        /// </summary>
        private bool IsTimeboxClosed { get { return (AssetState) TimeboxAsset.GetAttribute(TimeboxAssetState).Value == AssetState.Closed; } }
        private bool IsTimeboxActive  { get { return (AssetState) TimeboxAsset.GetAttribute(TimeboxAssetState).Value == AssetState.Active; } }
        private bool IsTimeboxFuture { get { return (AssetState)TimeboxAsset.GetAttribute(TimeboxAssetState).Value == AssetState.Future; } }

        private IRenderable GetColumnContents(IColumnManagerColumn column, Asset asset, Ambit ambit) {
            // Looks up the column term for the child's concrete type. An empty container is
            // returned when the type has no term or the term is hidden for this ambit.
            var childTerm = column[asset.AssetType];
            return childTerm != null && childTerm.IsVisible(ambit)
                ? childTerm.GetCellContents(new CellArguments(asset) {Gadget = this})
                : new V1Container();
        }

        private IRenderable CreateTitleBar() {
            //Asset information.
            var name = new DB.Str(TimeboxAsset.GetAttribute(TimeboxName).Value);
            // The closed flag is passed to the link builder alongside the oid and name.
            var link = _textLinkBuilder.CreateReadOnlyControl(TimeboxAsset.Oid, (string) name, IsTimeboxClosed);

            var title = new V1H2 { link };

            //Action menu
            var actionMenu = CreateActionMenu();

            //Configure Buttons
            var expander = new V1Span("expander");
            // The twisty partial view is rendered to HTML with the current expanded state so it
            // can draw the matching arrow.
            var expanderData = new System.Web.Mvc.ViewDataDictionary();
            expanderData.Add("isExpanded", IsExpanded);
            string twistyHTML = RazorUtility.GetRazorViewAsString(expanderData, "~/Views/Shared/_twisty.cshtml");
            expander.Add(twistyHTML);
            // The click handler passes this gadget's ID and the opposite of the current state.
            expander.AddEventHandler("onclick", Web.ScriptSite.FormatScript("V1Next.Gadgets.TimeboxBucket.Expand(#,#);", ID, !IsExpanded));

            //Create a container table for title bar.
            var headerTableContainer = new GridTable("container");
            var headerRow = headerTableContainer.NewRowInDefaultBody();
            headerRow.NewCell("container-left").AddControl(expander, title);
            headerRow.NewCell("container-right").AddControl(actionMenu);

            //Create the table for the title bar.
            string timeboxState = string.Empty;
            // The row class is "closed", "active" or "future"; any other state leaves it empty.
            if(IsTimeboxClosed) {
                timeboxState = "closed";
            } else if(IsTimeboxActive) {
                timeboxState = "active";
            } else if(IsTimeboxFuture) {
                timeboxState = "future";
            }
            return new V1Div {
                new GridTable("title") {
                    new GridRow(timeboxState) {
                        new GridCell("title-center") {
                            Contents = headerTableContainer
                        }
                    }
                }
            };
        }

        private FluffyActionMenu CreateActionMenu() {
            // Menu entries are added only when their validator allows them, except Edit and
            // Delete, which are always added.
            var actionMenu = new FluffyActionMenu(ScriptSite) {MenuButtonType = ButtonClass.ButtonType.create};

            //Assets validator attributes.
            var canActivateValue  = (bool) TimeboxAsset.GetAttribute(TimeboxCanActivate).Value;
            var canReactivateValue  = (bool) TimeboxAsset.GetAttribute(TimeboxCanReactivate).Value;
            var canInactivateValue = (bool) TimeboxAsset.GetAttribute(TimeboxCanInactivate).Value;
            var canDeleteValue = (bool) TimeboxAsset.GetAttribute(TimeboxCanDelete).Value;
            var canMakeFutureValue = (bool)TimeboxAsset.GetAttribute(TimeboxCanMakeFuture).Value;
            var isReadOnlyValue = (bool)TimeboxAsset.GetAttribute(TimeboxIsReadOnly).Value;

            //Add context menu items and operations.
            if(canActivateValue) {
                // Activate, Reactivate and MakeFuture run the operation directly on the timebox
                // oid.
                actionMenu.AddAction(new ExecuteOperationAction(
                    Localizer.Resolve("Link'Activate"),
                    true, true, ID,
                    TimeboxActivate.Token,
                    TimeboxAsset.Oid, null, null, null));
            }

            if(canReactivateValue) {
                actionMenu.AddAction(new ExecuteOperationAction(
                    Localizer.Resolve("Link'Reactivate"),
                    true, true, ID,
                    TimeboxReactivate.Token,
                    TimeboxAsset.Oid, null, null, null));
            }

            // Inactivate opens a popup page for the timebox instead of running the Close operation
            // directly.
            if(canInactivateValue) {
                var url = new V1Url();
                url.SetParameter("Page", "//Widgets/Details/InactivateTimebox");
                url.SetParameter("AssetContext", TimeboxAsset.Oid.Token);
                actionMenu.AddAction(new MorePopupAction(
                    Localizer.Resolve("Link'Inactivate"),
                    true, true, url.ToString(), new ListDictionary()));
            }

            var updUrl = new V1Url();
            updUrl.SetParameter("Page", "//Widgets/Details/QuickEditTimebox");
            updUrl.SetParameter("AssetContext", TimeboxAsset.Oid.Token);
            // Edit is always added; its second argument is the opposite of the read-only flag.
            actionMenu.AddAction(new MorePopupAction(Localizer.Resolve("Link'Edit"),
                isReadOnlyValue != true, true, updUrl.ToString(),
                new ListDictionary()));

            var delUrl = new V1Url();
            delUrl.SetParameter("Page", "//Widgets/Details/DeleteIterationDetails");
            delUrl.SetParameter("AssetContext", TimeboxAsset.Oid.Token);
            // Delete is always added as well; its second argument is the can-delete value.
            actionMenu.AddAction(new MorePopupAction(Localizer.Resolve("Link'Delete"),
                canDeleteValue, true, delUrl.ToString(),
                new ListDictionary()));

            if(canMakeFutureValue) {
                actionMenu.AddAction(new ExecuteOperationAction(
                    Localizer.Resolve("Link'Futurize'Timebox"),
                    true, true, ID,
                    TimeboxMakeFuture.Token,
                    TimeboxAsset.Oid, null, null, null));
            }

            return actionMenu;
        }

        private IRenderable CreateSummary() {
            var actionBar = new ActionBar();

            var beginDateValue = new DB.DateTime(TimeboxAsset.GetAttribute(TimeboxBeginDate).Value);
            var endDateValue = new DB.DateTime(TimeboxAsset.GetAttribute(TimeboxEndDate).Value);
            // This is the scoped total, unlike the unscoped total used by CreateContent.
            var estimateTotalValue = new DB.Real(TimeboxAsset.GetAttribute(TimeboxScopedTotalEstimate).Value);
            var doneEstimateValue = new DB.Real(TimeboxAsset.GetAttribute(TimeboxTotalEstimatedDone).Value);
            var toDoEstimateValue = new DB.Real(TimeboxAsset.GetAttribute(TimeboxTotalToDo).Value);
            var doneValue = new DB.Real(TimeboxAsset.GetAttribute(TimeboxTotalDone).Value);

            // A null estimate is shown as 0.00, and 12.5 is shown as "12.50".
            var estimateTotalOutput = string.Format("{0:0.00}",
                estimateTotalValue.IsNull ? 0 : estimateTotalValue.ToDouble());

            //Get progress bar
            var progressBarTitle = Localizer.Resolve("TimeboxBucket'ProgressBarTitle");
            IRenderable progressBar = new ProgressBarWithGoal(beginDateValue, MetaModel.LocalNow,
                endDateValue, EffortTrackingSetting ? doneValue : doneEstimateValue,
                toDoEstimateValue, "track-estimate-completion", progressBarTitle);

            // A null date is rendered as a non-breaking space so the cell keeps its layout.
            actionBar.AddLeftControl(new V1Div{beginDateValue.IsNull ? "&nbsp;" : beginDateValue.ToString() });
            actionBar.AddCenterControl(new V1Div("progress-bar-container") { progressBar });
            var divValue = new V1Div { estimateTotalOutput };
            // The tooltip is the localized display name of the scoped estimate attribute.
            divValue.Attributes.Add("title", Localizer.Resolve(TimeboxScopedTotalEstimate.DisplayName));
            actionBar.AddRightControl(new V1Div { endDateValue.IsNull ? "&nbsp;" : endDateValue.ToString(-1) });
            actionBar.AddRightControl(divValue);

            return actionBar;
        }

        private IRenderable CreateExpandedContent() {
            var expandedContent = new GridTable("content");

            //add a row for each legit child and include details.
            if(TimeboxAsset.Children != null && TimeboxAsset.Children.Count > 0) {
                foreach(var child in TimeboxAsset.Children) {
                    var ambit = new AssetAmbit(child);

                    var childRow = expandedContent.NewRowInDefaultBody("item");
                    var estimateAttribute = child.GetAttribute(PrimaryWorkitemEstimate);
                    var childName = (string) child.GetAttribute(PrimaryWorkitemName).Value;
                    // If the estimate attribute is hidden for this child, the value becomes null
                    // and the cell shows a blank.
                    var estimate = new DB.Real(estimateAttribute.Definition.IsVisible(ambit)
                        ? estimateAttribute.Value
                        : null);
                    var isInactive = new DB.Bit(child.GetAttribute(PrimaryWorkitemIsInactive).Value);
                    // A null IsInactive counts as active.
                    var childIsInactive = isInactive.HasValueAndIsTrue;
                    var assetTypeIcon = IconBuilder.CreateControl(child.AssetType,
                        IconBuilder.IconType.Small, childName);

                    var textLink = _textLinkBuilder.CreateReadOnlyControl(child.Oid,
                        childName, childIsInactive);
                    var jeopardyContent = GetColumnContents(JeopardyColumn, child, ambit);

                    // Child rows become drag sources only while the timebox is not closed;
                    // inactive children are also marked with _v1_closed.
                    if(!IsTimeboxClosed) {
                        if(childIsInactive) {
                            childRow.Attributes.Add("_v1_closed", "true");
                        }
                        childRow.Attributes.Add("_v1_asset", child.Oid.Token);
                        childRow.Attributes.Add("_v1_type", child.AssetType.Token);
                        childRow.Attributes.Add("dragsource", "V1.Gadgets.Grid.DragSource(this)");
                        ScriptSite.Uses("V1.Gadgets.Grid");
                    }

                    //Icon, link.
                    childRow.NewCell("item-left").AddControl(assetTypeIcon, "&nbsp;", textLink);

                    //Data point columns
                    childRow.NewCell("item-center").AddControl(jeopardyContent);
                    // Visible estimates are shown with two decimals, and hidden or null ones as a
                    // blank.
                    childRow.NewCell("item-right").AddControl(estimate.IsNull ? "&nbsp;" : FormatValue(estimate));
                }
            } else {
                var noResultsRow = expandedContent.NewRowInDefaultBody("noresults");
                noResultsRow.NewCell("center").AddControl(Localizer.Resolve("Title'No Results To Display"));
            }
            return new V1Div {  expandedContent };
        }

        private IRenderable CreateContent() {
            //Get Data
            var storyCountValue = new DB.Real(TimeboxAsset.GetAttribute(TimeboxStoryCount).Value);
            var storyTotalValue = new DB.Real(TimeboxAsset.GetAttribute(TimeboxTotalStoryEstimate).Value);
            var defectCountValue = new DB.Real(TimeboxAsset.GetAttribute(TimeboxDefectCount).Value);
            var defectTotalValue = new DB.Real(TimeboxAsset.GetAttribute(TimeboxTotalDefectEstimate).Value);
            var estimateTotalValue = new DB.Real(TimeboxAsset.GetAttribute(TimeboxTotalEstimate).Value);
            var targetEstimateValue = new DB.Real(TimeboxAsset.GetAttribute(TimeboxTargetEstimate).Value);

            // The delta stays "N/A" when no target estimate is set.
            var delta = Localizer.Resolve("Label'N/A");
            var deltaAlert = false;
            if(!targetEstimateValue.IsNull) {
                // The delta is the target minus the unscoped team total, with a null total counted
                // as 0. For example, a target of 20 and a total of 23 give -3.00, which sets the
                // alert class.
                var deltaValue = targetEstimateValue.ToDouble() -
                    (estimateTotalValue.IsNull ? 0 : estimateTotalValue.ToDouble());
                deltaAlert = deltaValue < 0;
                delta = FormatValue(new DB.Real(deltaValue));
            }

            //Create the table for the summary of data points.
            V1Div contents = new V1Div {
                new GridTable("content") {
                    new GridRow("summary") {
                        new GridCell("summary-label") {
                            Contents = new V1Div { FormatLabel("Label'Story Count") }
                        },
                        new GridCell("summary-value") {
                            Contents = new V1Div { FormatCount(storyCountValue) }
                        },
                        new GridCell("summary-label") {
                            Contents = new V1Div { FormatLabel("Label'Story Estimate") }
                        },
                        new GridCell("summary-value") {
                            Contents = new V1Div { FormatValue(storyTotalValue) }
                        }
                    },
                    new GridRow("summary") {
                        new GridCell("summary-label") {
                            Contents = new V1Div { FormatLabel("Label'Defect Count") }
                        },
                        new GridCell("summary-value") {
                            Contents = new V1Div { FormatCount(defectCountValue) }
                        },
                        new GridCell("summary-label") {
                            Contents = new V1Div { FormatLabel("Label'Defect Estimate") }
                        },
                        new GridCell("summary-value") {
                            Contents = new V1Div { FormatValue(defectTotalValue) }
                        }
                    },
                    new GridRow("summary") {
                        new GridCell("summary-label") {
                            Contents = new V1Div { FormatLabel("Label'Target Estimate Delta") }
                        },
                        new GridCell(deltaAlert ? "summary-value alert" : "summary-value") {
                            Contents = new V1Div { delta }
                        }
                    }
                }
            };
            return contents;
        }

        private string FormatLabel(string localizerTag) {
            // The trailing colon is appended to the resolved label.
            return Localizer.Resolve(localizerTag).WithTrailing(':');
        }

        private static string FormatValue(DB.Real value) {
            // Two decimals, with null shown as 0.00.
            return string.Format("{0:0.00}", value.IsNull ? 0 : value.ToDouble());
        }

        private static string FormatCount(DB.Real count) {
            // Counts arrive as reals and are printed without decimals, with null shown as 0.
            return string.Format("{0:0}", count.IsNull ? 0 : count.ToDouble());
        }

    }
}
