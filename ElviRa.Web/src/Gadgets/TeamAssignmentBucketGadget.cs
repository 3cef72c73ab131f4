/*
 * Renders a draggable planning bucket for one team, identified by the Timebox parameter token. It
 * shows a title bar with an expand twisty, a summary bar with estimate totals and a progress bar,
 * and either per-type counts and estimates or, when expanded, one row per primary workitem. The
 * team asset comes from BucketAsset or a query and is cached. Its workitem children are loaded
 * only when the team is in the user's persisted expanded list. InternalConfigure must run before
 * TopLevelElement: it consumes the Expand parameter, updates that list and records _expandState,
 * which suppresses sync announcements for pure expand or collapse requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Filters;
using ElviRa.Web.Settings;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;
using ElviRa.Web.Visibility;
using static ElviRa.DB;

namespace ElviRa.Web.Gadgets {
    [Settings(typeof(StubSettings))]
    public class TeamAssignmentBucketGadget : BucketGadget {
        private Oid _teamOid;
        private Asset _teamAsset;
        private IColumnManagerColumn _jeopardyColumn;
        /// <summary>
        /// Null when the request carried no Expand parameter; true for an expand request and false
        /// for a collapse request.
        /// </summary>
        private bool? _expandState;
        /// <summary>
        /// Style key handed to ProgressBar in CreateSummary.
        /// </summary>
        private static readonly string HueShift = "track-estimate-completion";
        private readonly ITextLinkBuilder _textLinkBuilder;

        public TeamAssignmentBucketGadget(ITextLinkBuilder textLinkBuilder) {
            _textLinkBuilder = textLinkBuilder;
        }

        private Oid TeamOid {
            get {
                // Parsed once and cached; the parameter is cast to string, so a non-string Timebox
                // value throws here.
                if(_teamOid == null) {
                    _teamOid = Oid.FromToken((string)Parameters["Timebox"], MetaModel);
                }
                return _teamOid;
            }
        }

        private static IAssetType TeamType {
            get { return Helper.ToAssetType("Team"); }
        }

        private static IAttributeDefinition TeamName {
            get { return TeamType.GetAttributeDefinition("Name"); }
        }
        private static IAttributeDefinition TeamAssetState {
            get { return TeamType.GetAttributeDefinition("AssetState"); }
        }

        /// <summary>
        /// Sum of ClosedEstimate over non-Dead primary workitems in the current scope and timebox;
        /// used as the progress bar's start value.
        /// </summary>
        private static IAttributeDefinition TeamProgressStart {
            get { return TeamType.GetAttributeDefinition("Workitems:PrimaryWorkitem[Scope=$Scope;Timebox=$Timebox;AssetState!='Dead'].ClosedEstimate.@Sum"); }
        }

        /// <summary>
        /// Sum of OpenEstimate over the same workitems as TeamProgressStart; used as the progress
        /// bar's end value and identical in expression to RightSummaryEstimate.
        /// </summary>
        private static IAttributeDefinition TeamProgressEnd {
            get { return TeamType.GetAttributeDefinition("Workitems:PrimaryWorkitem[Scope=$Scope;Timebox=$Timebox;AssetState!='Dead'].OpenEstimate.@Sum"); }
        }

        private static IAssetType PrimaryWorkitemType {
            get { return Helper.ToAssetType("PrimaryWorkitem"); }
        }
        private static IAttributeDefinition PrimaryWorkItems {
            get { return TeamType.GetAttributeDefinition("Workitems:PrimaryWorkitem"); }
        }
        private static IAttributeDefinition PrimaryWorkitemEstimate {
            get { return PrimaryWorkitemType.GetAttributeDefinition("Estimate"); }
        }
        private static IAttributeDefinition PrimaryWorkitemName {
            get { return PrimaryWorkitemType.GetAttributeDefinition("Name"); }
        }
        private static IAttributeDefinition PrimaryWorkitemTimebox {
            get { return PrimaryWorkitemType.GetAttributeDefinition("Timebox"); }
        }
        private static IAttributeDefinition PrimaryWorkitemIsInactive {
            get { return PrimaryWorkitemType.GetAttributeDefinition("IsInactive"); }
        }
        private static IAttributeDefinition PrimaryWoritemOrder {
            get { return PrimaryWorkitemType.GetAttributeDefinition("Order"); }
        }
        /// <summary>
        /// Total Estimate of non-Dead primary workitems in scope and timebox, shown on the left of
        /// the summary bar.
        /// </summary>
        private static IAttributeDefinition LeftSummaryEstimate {
            get { return TeamType.GetAttributeDefinition("Workitems:PrimaryWorkitem[Scope=$Scope;Timebox=$Timebox;AssetState!='Dead'].Estimate.@Sum"); }
        }
        private static IAttributeDefinition RightSummaryEstimate {
            get { return TeamType.GetAttributeDefinition("Workitems:PrimaryWorkitem[Scope=$Scope;Timebox=$Timebox;AssetState!='Dead'].OpenEstimate.@Sum"); }
        }

        /// <summary>
        /// The per-type counts and estimates exclude items whose effective state is Closed, while
        /// the summary-bar sums above exclude only Dead items.
        /// </summary>
        private static IAttributeDefinition TeamStoryCount {
            get { return TeamType.GetAttributeDefinition("Workitems:Story[Scope=$Scope;EffectiveAssetState!='Closed';Timebox=$Timebox].@Count"); }
        }
        private static IAttributeDefinition TeamStoryEstimate {
            get { return TeamType.GetAttributeDefinition("Workitems:Story[Scope=$Scope;EffectiveAssetState!='Closed';Timebox=$Timebox].Estimate.@Sum"); }
        }
        private static IAttributeDefinition TeamDefectCount {
            get { return TeamType.GetAttributeDefinition("Workitems:Defect[Scope=$Scope;EffectiveAssetState!='Closed';Timebox=$Timebox].@Count"); }
        }
        private static IAttributeDefinition TeamDefectEstimate {
            get { return TeamType.GetAttributeDefinition("Workitems:Defect[Scope=$Scope;EffectiveAssetState!='Closed';Timebox=$Timebox].Estimate.@Sum"); }
        }
        private static IAttributeDefinition TeamTestSetCount {
            get { return TeamType.GetAttributeDefinition("Workitems:TestSet[Scope=$Scope;EffectiveAssetState!='Closed';Timebox=$Timebox].@Count"); }
        }
        private static IAttributeDefinition TeamTestSetEstimate {
            get { return TeamType.GetAttributeDefinition("Workitems:TestSet[Scope=$Scope;EffectiveAssetState!='Closed';Timebox=$Timebox].Estimate.@Sum"); }
        }
        /// <summary>
        /// Unlike the other team sums, this one is not restricted by $Scope, only by timebox and
        /// effective state.
        /// </summary>
        private static IAttributeDefinition TeamTotalOpenEstimate {
            get { return TeamType.GetAttributeDefinition("Workitems:PrimaryWorkitem[EffectiveAssetState!='Closed';Timebox=$Timebox].Estimate.@Sum"); }
        }

        private Asset TeamAsset {
            get {
                // Once cached, later reads of state, name and sums reuse this asset without
                // another retrieval.
                if(_teamAsset == null) {
                    _teamAsset = BucketAsset ?? QueryForTeam();
                    // Runs for both sources, so a BucketAsset without children still gets them
                    // when the bucket is expanded.
                    IncludeChildrenIfNeeded(_teamAsset);
                }
                return _teamAsset;
            }
        }

        private Asset QueryForTeam() {
            // Team attributes are selected, filters applied and, if expanded, the child subquery
            // attached, so one retrieval returns everything.
            IQuery2 teamQuery = new Query2(TeamOid);
            ModifyBucketQuery(teamQuery, FilterMeta);
            IncludeChildrenIfNeeded(teamQuery);

            // Assumes the retrieval returns at least one asset for the team oid.
            return DataRetriever.Retrieve(teamQuery).Assets[0];
        }

        /// <summary>
        /// Selects every team-level value the title, summary and collapsed content read. It then
        /// narrows the query with the scope-context filter and the team-assignment iteration filter
        /// taken from filterMeta. The applicators run after the selection is complete.
        /// </summary>
        public static void ModifyBucketQuery(IQuery2 teamQuery, IFilterMeta filterMeta) {
            teamQuery.Selection.Add(TeamName);
            teamQuery.Selection.Add(TeamAssetState);
            teamQuery.Selection.Add(LeftSummaryEstimate);
            teamQuery.Selection.Add(RightSummaryEstimate);
            teamQuery.Selection.Add(TeamProgressStart);
            teamQuery.Selection.Add(TeamProgressEnd);
            teamQuery.Selection.Add(TeamStoryCount);
            teamQuery.Selection.Add(TeamStoryEstimate);
            teamQuery.Selection.Add(TeamDefectCount);
            teamQuery.Selection.Add(TeamDefectEstimate);
            teamQuery.Selection.Add(TeamTestSetCount);
            teamQuery.Selection.Add(TeamTestSetEstimate);
            teamQuery.Selection.Add(TeamTotalOpenEstimate);

            ApplicatorManager.Common_FilterContext_Scope_ScopeContext(filterMeta).ModifyQuery(teamQuery);
            ApplicatorManager.Planning_ReleasePlanning_TeamAssignmentPage_Iteration(filterMeta).ModifyQuery(teamQuery);
        }

        private void IncludeChildrenIfNeeded(IQuery2 parentQuery) {
            // Collapsed buckets never fetch children, which keeps the query to team-level sums
            // only.
            if (!IsExpanded) { return; }

            IQuery2 childQuery = parentQuery.GetSubQuery(PrimaryWorkItems, false);
            ModifyChildrenQuery(childQuery);
        }

        private void IncludeChildrenIfNeeded(Asset parentAsset) {
            // A non-null Children collection means the team query already included the subquery,
            // so no second retrieval is made.
            if(!IsExpanded || parentAsset.Children != null) { return; }

			IQuery2 query = new Query2(parentAsset.Oid, PrimaryWorkItems, false);

            ModifyChildrenQuery(query);
            parentAsset.LoadChildren(DataRetriever.Retrieve(query).Assets);
        }

        /// <summary>
        /// Selects what each expanded row shows, plus the jeopardy column's attributes and the
        /// scope relation. It keeps only non-Dead items in the current scope and timebox, and then
        /// applies the same two filter applicators as the team query.
        /// </summary>
        private void ModifyChildrenQuery(IQuery2 subquery) {
            subquery.Selection.Add(PrimaryWorkitemEstimate);
            subquery.Selection.Add(PrimaryWorkitemName);
            subquery.Selection.Add(PrimaryWorkitemTimebox);
            subquery.Selection.Add(PrimaryWorkitemIsInactive);
            subquery.Selection.Add(JeopardyColumn.Attributes);
            subquery.Selection.Add(subquery.AssetType.ScopeRelation);

            subquery.Filter2 = new QueryFilter2("AssetState!='Dead';Scope=$Scope;Timebox=$Timebox", PrimaryWorkitemType);

            // Order is made the major sort ascending, so rows appear in ranked order ahead of any
            // existing ordering.
            subquery.OrderBy = subquery.OrderBy.MajorSort(PrimaryWoritemOrder, Order.Ascending);
			ApplicatorManager.Common_FilterContext_Scope_ScopeContext(FilterMeta).ModifyQuery(subquery);
            ApplicatorManager.Planning_ReleasePlanning_TeamAssignmentPage_Iteration(FilterMeta).ModifyQuery(subquery);
        }

        private IColumnManagerColumn JeopardyColumn {
            get {
                if (_jeopardyColumn == null) {
                    _jeopardyColumn = ColumnManager.GetColumn("Jeopardy");
                }
                return _jeopardyColumn;
            }
        }

        private bool IsExpanded {
            // Read from the persisted user settings on each access; the settings object is created
            // if the user has none.
            get { return FindOrCreateCustomSettings().ExpandedIterationBuckets.Contains(TeamOid); }
        }

        private bool IsExpanding {
            get { return _expandState.HasValue && _expandState.Value; }
        }

        private bool IsCollapsing {
            get { return _expandState.HasValue && !_expandState.Value; }
        }

        protected override ICompositeRenderable TopLevelElement {
            get {
                // Parameters are set before anything else reads TeamOid or the filters.
                SetParameters();

                V1Div containingDiv = new V1Div("dragzone");
                AddStandardAttributes(containingDiv);

                // The bucket listens on its own team token, and the div exposes that token as
                // SourceSyncChannel for drags started from it.
                RegisterSync(TeamOid.Token);
                containingDiv.Attributes.Add("SourceSyncChannel", TeamOid.Token);

                // Expand and collapse only change this user's view, so only other requests
                // announce to the originating channel and to GadgetSync to refresh other gadgets.
                if(!IsExpanding && !IsCollapsing) {
                    if(Parameters["SourceSyncChannel"] != null) {
                        AnnounceSync((string)Parameters["SourceSyncChannel"]);
                    }
                    AnnounceSync("GadgetSync");
                }

                // Content depends on IsExpanded, which InternalConfigure has already updated for
                // this request.
                containingDiv.AddControl(CreateTitleBar(), CreateSummary(), IsExpanded ? CreateExpandedContent() : CreateContent());

                AddDragAttributes(containingDiv);
                return containingDiv;
            }
        }

        private void AddDragAttributes(V1ControlRenderer div) {
            // A closed team gets no drag-start handlers, so its rows can't be dragged from here;
            // the identity and dragtarget attributes below are added in both cases.
            if (IsScopeClosed) {
                div.Attributes.Add("_v1_closed", "true");
            }
            else {
                ScriptSite.Uses("V1.Html.Drag");
                div.Attributes.Add("onmousedown", "V1.Html.Drag.Start(event, this)");
                div.Attributes.Add("ondragdrop", "V1Next.Gadgets.TimeboxBucket.DragDrop(this, drag)");
                div.Attributes.Add("dragsourceimgsrc", "V1.Gadgets.GetDragIcon(drag.sourceelement)");
            }

            div.Attributes.Add("_v1_asset", TeamOid.Token);
			div.Attributes.Add("_v1_type", TeamType.Token);
            // Declares the bucket a drop target accepting Story, Defect and TestSet drags.
            div.Attributes.Add("dragtarget", "V1.Gadgets.Grid.DragTargetOn(this,drag,pagex,pagey,{Story:true,Defect:true,TestSet:true})");
            ScriptSite.Uses("V1.Gadgets.Grid");
        }

        private UserSettingsCustomization FindOrCreateCustomSettings() {
            // Creates the customization when none exists under the fixed id, otherwise loads the
            // existing one.
            if(!UserEntitySpace.Exists<UserSettingsCustomization>(UIFactory.UserSettingsCustomizationId)) {
                return UserEntitySpace.New<UserSettingsCustomization>(UIFactory.UserSettingsCustomizationId);
            }
            return UserEntitySpace.Get<UserSettingsCustomization>(UIFactory.UserSettingsCustomizationId);
        }

        protected override void InternalConfigure() {
            base.InternalConfigure();

            // Expand is present only on toggle requests. It is removed from Parameters so that
            // later reads don't see it.
            bool? expand = (bool?)Parameters["Expand"];
            if(expand != null) {
                Parameters.Remove("Expand");
                ElviRa.EntityStorage.Vector<Oid> expandedSetting = FindOrCreateCustomSettings().ExpandedIterationBuckets;
                // Removing first and re-adding on expand moves the team to the end, so the list
                // keeps most-recent-last order without duplicates.
                expandedSetting.Remove(TeamOid);

                if(expand.Value) {
                    expandedSetting.Add(TeamOid);
                    // The list is capped at 10 by dropping from the front. If 10 teams are already
                    // expanded and an eleventh is expanded, the count reaches 11 and the
                    // earliest-added team is collapsed. A collapse request only removes.
                    while(expandedSetting.Count > 10) {
                        expandedSetting.RemoveAt(0);
                    }
                }
            }

            // Set after the settings update so TopLevelElement can tell toggle requests apart from
            // ordinary renders.
            _expandState = expand;
        }

        private bool IsScopeClosed {
            get {
                // Each of these state checks reads TeamAsset, which loads the team on first use,
                // and casts its AssetState value.
                AssetState state = (AssetState)TeamAsset.GetAttribute(TeamAssetState).Value;
                return state == AssetState.Closed;
            }
        }

        private bool IsScopeActive {
            get {
                AssetState state = (AssetState)TeamAsset.GetAttribute(TeamAssetState).Value;
                return state == AssetState.Active;
            }
        }

        private bool IsScopeFuture {
            get {
                AssetState state = (AssetState)TeamAsset.GetAttribute(TeamAssetState).Value;
                return state == AssetState.Future;
            }
        }

        /// <summary>
        /// Returns an empty container when the column has no term for the asset's type or the term
        /// is hidden for this ambit.
        /// </summary>
        private IRenderable GetColumnContents(IColumnManagerColumn column, Asset asset, Ambit ambit) {
            ColumnTerm term = column[asset.AssetType];
            return (term != null) && term.IsVisible(ambit) ? term.GetCellContents(new CellArguments(asset) { Gadget = this }) : new V1Container();
        }

        private IRenderable CreateTitleBar() {

            var name = new Str(TeamAsset.GetAttributeValue(TeamName));
            // The link is read-only and is marked closed when the team's state is Closed.
            var iterationLink = _textLinkBuilder.CreateReadOnlyControl(TeamAsset.Oid, (string)name, IsScopeClosed);

            var expander = new V1Span("expander");
            var viewData = new ViewDataDictionary();
            viewData.Add("isExpanded", IsExpanded);
            // The twisty partial view is rendered with the current expanded flag so it draws the
            // matching open or closed glyph.
            string content = RazorUtility.GetRazorViewAsString(viewData, "~/Views/Shared/_twisty.cshtml");
            expander.Add(content);
            // The click passes the negation of the current state, so the next request carries
            // Expand set to the opposite value and toggles the bucket.
            expander.AddEventHandler("onclick", ElviRa.Web.ScriptSite.FormatScript("V1Next.Gadgets.TimeboxBucket.Expand(#,#);", ID, !IsExpanded));

            var containingTable = new GridTable("container");
            GridRow containingRow = containingTable.NewRowInDefaultBody();
            containingRow.NewCell("container-left").AddControl(expander, iterationLink);
            containingRow.NewCell("container-right");

            // Row class follows the team state; a state other than Closed, Active or Future leaves
            // it empty.
            var cssclass = string.Empty;
            if (IsScopeClosed) {
                cssclass = "closed";
            } else if (IsScopeActive) {
                cssclass = "active";
            } else if (IsScopeFuture) {
                cssclass = "future";
            }

            return new V1Div() {
                new GridTable("title") {
                    new GridRow(cssclass) {
                        new GridCell("title-center") {
                            Contents = containingTable
                        }
                    }
                }
            };
        }

        private static double SafeValue(Real real) {
            // Maps a null Real to 0 so the progress bar always receives a number.
            return real.IsNull ? 0d : real.ToDouble();
        }

        /// <summary>
        /// The left label is the total estimate, the centre shows progress from closed to open
        /// estimate, and the right label is the open estimate. Both labels use two decimals, so
        /// 12.5 shows as 12.50 and a null sum shows as 0.00.
        /// </summary>
        private IRenderable CreateSummary() {
            ActionBar bar = new ActionBar();

            Real leftEstimate = new Real(TeamAsset.GetAttributeValue(LeftSummaryEstimate));
            string leftLabel = string.Format("{0:0.00}", leftEstimate.IsNull ? 0d : leftEstimate.ToDouble());
            bar.AddLeftControl(new V1Div() { leftLabel });

            const string title = "ScheduleBucket'ProgressBarTitle";
            Real progressStart = new Real(TeamAsset.GetAttributeValue(TeamProgressStart));
            Real progressEnd = new Real(TeamAsset.GetAttributeValue(TeamProgressEnd));
            IRenderable progress = new ProgressBar(SafeValue(progressStart), SafeValue(progressEnd), HueShift, Localizer.Resolve(title));
            bar.AddCenterControl(new V1Div() { progress });

            Real rightEstimate = new Real(TeamAsset.GetAttributeValue(RightSummaryEstimate));
            string rightLabel = string.Format("{0:0.00}", rightEstimate.IsNull ? 0d : rightEstimate.ToDouble());
            bar.AddRightControl(new V1Div() { rightLabel });

            return bar;
        }

        private IRenderable CreateExpandedContent() {
            GridTable gridTable = new GridTable("content");

            // Children stay null when they weren't loaded; an empty or missing collection shows a
            // single "no results" row.
            if(TeamAsset.Children != null && TeamAsset.Children.Count > 0) {
                foreach(Asset asset in TeamAsset.Children) {
                    AssetAmbit ambit = new AssetAmbit(asset);

                    GridRow gridRow = gridTable.NewRowInDefaultBody("item");

                    string name = (string)asset.GetAttribute(PrimaryWorkitemName).Value;
                    IAttribute attribute = asset.GetAttribute(PrimaryWorkitemEstimate);
                    // The estimate is blanked when its attribute is hidden for this workitem's
                    // ambit; the null Real then renders as a non-breaking space.
                    Real estimate = new Real(attribute.Definition.IsVisible(ambit) ? attribute.Value : null);
                    Bit inactive = new Bit(asset.GetAttribute(PrimaryWorkitemIsInactive).Value);
                    // A workitem counts as closed only when IsInactive has a value and it is true;
                    // a null bit counts as open.
                    var isClosed = inactive.HasValueAndIsTrue;

                    IRenderable icon = IconBuilder.CreateControl(asset.AssetType, IconBuilder.IconType.Small, name);
                    var assetLink = _textLinkBuilder.CreateReadOnlyControl(asset.Oid, name, isClosed);
                    IRenderable jeopardyMarker = GetColumnContents(JeopardyColumn, asset, ambit);

                    // Rows become drag sources only while the team itself is not closed; closed
                    // workitems still get the marker so the client can treat them differently.
                    if (!IsScopeClosed) {
                        if (isClosed) {
                            gridRow.Attributes.Add("_v1_closed", "true");
                        }

                        gridRow.Attributes.Add("_v1_asset", asset.Oid.Token);
                        gridRow.Attributes.Add("_v1_type", asset.AssetType.Token);
                        gridRow.Attributes.Add("dragsource", "V1.Gadgets.Grid.DragSource(this)");
                        ScriptSite.Uses("V1.Gadgets.Grid");
                    }

                    gridRow.NewCell("item-left").AddControl(icon, "&nbsp;", assetLink);
                    gridRow.NewCell("item-center").AddControl(jeopardyMarker);
                    gridRow.NewCell("item-right").AddControl(estimate.IsNull ? "&nbsp;" : FormatValue(estimate));
                }
            }
            else {
                gridTable.NewRowInDefaultBody("noresults")
                    .NewCell("center").AddControl(Localizer.Resolve("Title'No Results To Display"));
            }

            return new V1Div() { gridTable };
        }

        /// <summary>
        /// The table has four columns: three label/value pairs per row, a spacer spanning all four,
        /// and a total whose label and value each span two.
        /// </summary>
        private IRenderable CreateContent() {
            Real storyCount = new Real(TeamAsset.GetAttributeValue(TeamStoryCount));
            Real storyEstimate = new Real(TeamAsset.GetAttributeValue(TeamStoryEstimate));
            Real defectCount = new Real(TeamAsset.GetAttributeValue(TeamDefectCount));
            Real defectEstimate = new Real(TeamAsset.GetAttributeValue(TeamDefectEstimate));
            Real testSetCount = new Real(TeamAsset.GetAttributeValue(TeamTestSetCount));
            Real testSetEstimate = new Real(TeamAsset.GetAttributeValue(TeamTestSetEstimate));
            Real totalOpenEstimate = new Real(TeamAsset.GetAttributeValue(TeamTotalOpenEstimate));

            GridCell totalLabel = new GridCell("summary-total-label") { Text = FormatLabel("Label'Total Open Estimate") };
            totalLabel.Attributes.Add("colspan", "2");

            GridCell totalValue = new GridCell("summary-total-value") { Text = FormatValue(totalOpenEstimate) };
            totalValue.Attributes.Add("colspan", "2");

            GridCell spacerCell = new GridCell() { Contents = new V1Container() };
            spacerCell.Attributes.Add("colspan", "4");

            return new V1Div() {
                new GridTable("content") {
                    new GridRow("summary") {
                        new GridCell("summary-label") { Text = FormatLabel("Label'Story Count") },
                        new GridCell("summary-value") { Text = FormatCount(storyCount) },
                        new GridCell("summary-label") { Text = FormatLabel("Label'Story Estimate") },
                        new GridCell("summary-value") { Text = FormatValue(storyEstimate) },
                    },
                    new GridRow("summary") {
                        new GridCell("summary-label") { Text = FormatLabel("Label'Defect Count") },
                        new GridCell("summary-value") { Text = FormatCount(defectCount) },
                        new GridCell("summary-label") { Text = FormatLabel("Label'Defect Estimate") },
                        new GridCell("summary-value") { Text = FormatValue(defectEstimate) },
                    },
                    new GridRow("summary") {
                        new GridCell("summary-label") { Text = FormatLabel("Label'TestSet Count") },
                        new GridCell("summary-value") { Text = FormatCount(testSetCount) },
                        new GridCell("summary-label") { Text = FormatLabel("Label'TestSet Estimate") },
                        new GridCell("summary-value") { Text = FormatValue(testSetEstimate) },
                    },
                    new GridRow("summary-spacer") {
                        spacerCell
                    },
                    new GridRow("summary-total") {
                        totalLabel,
                        totalValue,
                    },
                }
            };
        }

        private string FormatLabel(string localizerTag) {
            // Resolves the localized label and passes it through WithTrailing with a colon.
            return Localizer.Resolve(localizerTag).WithTrailing(':');
        }

        private static string FormatValue(Real value) {
            // Always two decimals, with null treated as zero; 3 becomes 3.00.
            return string.Format("{0:0.00}", value.IsNull ? 0d : value.ToDouble());
        }

        private static string FormatCount(Real count) {
            // Rounds to a whole number with no decimals; a null count shows as 0.
            return string.Format("{0:0}", count.IsNull ? 0d : count.ToDouble());
        }
    }
}
