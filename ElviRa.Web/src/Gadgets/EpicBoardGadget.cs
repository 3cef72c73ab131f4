/*
 * Renders the epic board: a grid whose columns come from the Epic.Status attribute and whose rows
 * come from a grouping strategy chosen from the board's group-by relation. ExecuteQuery builds the
 * epic query from the saved settings, selects every attribute the cards read, adds the color
 * fields and hands the query to that strategy. CreateCards turns each returned asset into a
 * CardAsset, renders it with a Razor view inside a draggable container and appends its oid to
 * _oids. InternalTopLevelElement gets the base element first and then registers the client scripts
 * for counts, sums, WIP limits and hiding; the filtered counts and sums read _oids. Most per-board
 * choices (sum mode, aging, thresholds, side columns, scope context) come from an
 * IEpicBoardService bound lazily to the PanelId parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.EpicBoard;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Models;
using ElviRa.Web.Models.ActionMenus;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Gadgets {
    /// <summary>
    /// GetColumnListQueryInternal casts Settings to EpicBoardSettings, which matches the settings
    /// type declared here.
    /// </summary>
    [Settings(typeof(EpicBoardSettings))]
    public class EpicBoardGadget : BoardGadgetBase {
        private readonly ServicesFrontEnd _services;

        private IEpicBoardColorService _epicBoardColorService;

        /// <summary>
        /// Resolved from the locator on first use and cached in _epicBoardColorService. Binding it
        /// to EpicBoardService forces the lazy epic board service to be created as well.
        /// </summary>
        private IEpicBoardColorService EpicBoardColorService {
            get { return _epicBoardColorService ?? (_epicBoardColorService = Locator.Resolve<IEpicBoardColorService>().ForInstance(EpicBoardService)); }
        }

        private readonly Lazy<IEpicBoardService> _epicBoardService;
        private readonly IFilterMeta _filterMeta;

        private IEpicBoardService EpicBoardService {
            get { return _epicBoardService.Value; }
        }

        private readonly IMetaModel _meta;
        public IFilterManager _filterManager;
        private readonly IMetaModel _metaModel;
        private readonly FeatureToggles _features;

        public EpicBoardGadget(ServicesFrontEnd services, Util.ILocalizer localizer, IColumnManager columnManager, IControlManager controlManager, IEpicBoardService epicBoardService,
                IFilterMeta filterMeta, DomainServices.IRollupStateService rollupStateService, IMetaModel meta, Models.IUrlResolver resolver, IFilterManager filterManager, IMetaModel metaModel, ConfigFilters.IConfigFilterService configFilterService, FeatureToggles features)
            : base(services, localizer, columnManager, controlManager, filterMeta, rollupStateService, resolver, configFilterService, features) {
            // Deferred, so Parameters["PanelId"] is read only when the service is first used. The
            // bound instance is then shared by every later call in this gadget.
            _epicBoardService = new Lazy<IEpicBoardService>(() => epicBoardService.ForInstance(((string)Parameters["PanelId"])));
            _filterMeta = filterMeta;
            _meta = meta;
            _services = services;
            _filterManager = filterManager;
            _metaModel = metaModel;
            _features = features;
        }

        /// <summary>
        /// Looked up from the metamodel again on each access; nothing is cached.
        /// </summary>
        private IAssetType _assetType {
            get { return _metaModel.GetAssetType("Epic"); }
        }

        /// <summary>
        /// base.InternalTopLevelElement is read before any script is registered.
        /// RegisterFilteredWorkitemCounts and RegisterSumOfCardsBy pass _oids, which CreateCards
        /// fills, so these calls must follow it. EnsureApplicatorsExists runs first so the base
        /// element is built with its applicators in place.
        /// </summary>
        internal override IRenderable InternalTopLevelElement {
            get {
                EnsureApplicatorsExists();
                var baseInternalTopLevelElement = base.InternalTopLevelElement;
                RegisterFilteredWorkitemCounts();
                RegisterWorkitemCounts();
                RegisterSumOfCardsBy();
                RegisterWipLimits();
                HideEmptyRowsColumns();
                // Hands the gadget ID to the client so it can apply the status colors to this
                // board.
                ScriptSite.RegisterScript("V1Next.Gadgets." + "EpicBoard" + ".StatusColor(#)", ID);
                return baseInternalTopLevelElement;
            }
        }

        protected override string NewCardUrl {
            get { return _resolver.MvcAction("NewCard", "EpicBoard", new { PanelId = Parameters["PanelId"], widgetPath = GadgetPath }); }
        }

        protected override bool IsReportingCategories {
            get { return EpicBoardService.IsRollupState; }
        }

        protected override bool IsCardAgingEnabled {
            get { return EpicBoardService.IsCardAgingEnabled; }
        }

        /// <summary>
        /// Read from configuration with a default of false. GetColumnListQuery uses it to choose
        /// between the base column query and the scheme-aware query in GetColumnListQueryInternal.
        /// </summary>
        public static bool UseStatusSelectedInScheme {
            get {
                return Utility.Configuration.GetBool("EpicBoard.UseStatusSelectedInScheme", false);
            }
        }

        protected override bool SupportsBulkUpdate {
            get { return true; }
        }

        /// <summary>
        /// Each CreateCards call appends to this collection, so it holds the oids of the cards
        /// rendered in every cell. The filtered counts, swag sums and estimate sums are limited to
        /// these oids.
        /// </summary>
        private OidCollection _oids = new OidCollection();

        /// <summary>
        /// Filtered counts are computed only when the sum mode is Count. In any other mode an empty
        /// dictionary is registered, so the client still receives an object.
        /// </summary>
        private void RegisterFilteredWorkitemCounts() {
            ScriptSite.RegisterScript("V1Next.Gadgets.EpicBoard.RegisterFilteredWorkitemCounts(#)",
                EpicBoardService.SumOfCardsBy != SumOfCardsByOption.Count
                    ? new Dictionary<string, int>()
                    : EpicBoardService.FilteredWorkItemCounts(Settings.Query, _oids));
        }

        private void RegisterWorkitemCounts() {
            ScriptSite.RegisterScript("V1Next.Gadgets.EpicBoard.RegisterWorkitemCounts(#)", EpicBoardService.WorkitemCountsForCurrentProject);
        }

        /// <summary>
        /// Registers one of three scripts, or none if the mode is another value. Count only passes
        /// a flag, and the client does the counting. Swag and EstimatePts compute totals over the
        /// query and _oids on the server.
        /// </summary>
        private void RegisterSumOfCardsBy() {
            if(SumOfCardsByOption.Count == EpicBoardService.SumOfCardsBy) {
                ScriptSite.RegisterScript("V1Next.Gadgets.EpicBoard.RegisterCardCounts(#,#)", true, ID);
            } else if (SumOfCardsByOption.Swag == EpicBoardService.SumOfCardsBy) {
                ScriptSite.RegisterScript("V1Next.Gadgets.EpicBoard.RegisterWorkItemSwagSum(#,#)", EpicBoardService.WorkItemSwags(Settings.Query, _oids), ID);
            } else if (SumOfCardsByOption.EstimatePts == EpicBoardService.SumOfCardsBy) {
                ScriptSite.RegisterScript("V1Next.Gadgets.EpicBoard.RegisterWorkItemPtsSum(#,#)", EpicBoardService.WorkItemEstimatePts(Settings.Query, _oids), ID);
            }
        }

        private void RegisterWipLimits() {
            ScriptSite.RegisterScript("V1Next.Gadgets.EpicBoard.RegisterWipLimits(#, #)", EpicBoardService.ActiveWipLimitsForCurrentProject, ID);
        }

        /// <summary>
        /// Registered only while the threshold-exceeded filter is on. In that mode CreateCards
        /// drops the cards below the age limits, which can leave rows and columns with no cards.
        /// </summary>
        private void HideEmptyRowsColumns() {
            if (EpicBoardService.IsThresholdExceededFilterApplied) {
                ScriptSite.RegisterScript("V1Next.Gadgets.EpicBoard.HideEmptyRowsColumns(#)", ID);
            }
        }

        /// <summary>
        /// Builds the title bar from left to right: the filter panel, then an icon menu with
        /// Refresh and a Customize popup, then the title, then the policy link. The Customize popup
        /// goes to the EpicBoard controller's Customize action for this PanelId and receives the
        /// member's customize permission.
        /// </summary>
        internal override void ModifyTitleBar(TitleBar titlebar) {
            AddFilterPanel(titlebar);
            var titlebarActionMenu = new FluffyActionMenu(ScriptSite) {
                MenuButtonType = ButtonClass.ButtonType.iconButton
            };
            titlebarActionMenu.AddAction(new RefreshGadgetAction(this.ID, _localizer));
            titlebarActionMenu.AddAction(new MVCPagePopupAction(
                "Customize",
                "EpicBoard",
                new Dictionary<string, object> {
                    { "PanelId", Parameters["PanelId"] }
                },
                _localizer.Resolve("Customize'Epicboard"),
                EpicBoardService.CanMemberCustomizeBoard,
                false,
                _localizer.Resolve("Epicboard'Customize'Header"),
                true,
                "preferences",
                true,
                true,
                "board-epic-customize"
            ));
            titlebar.Title = this._localizer.Resolve("Title'EpicBoard Status Summary");
            titlebar.AddRight(titlebarActionMenu);
            titlebar.AddRight(AddPolicyLink());
        }

        /// <summary>
        /// Adds only an empty container tagged with the data token; no sum is rendered here.
        /// </summary>
        protected override void CreateSumofCardsBy(V1Div addTo, string dataToken) {
            var sumCards = new V1Div("sum-cards-by-container");
            sumCards.Attributes.Add("data-token", dataToken);
            addTo.AddControl(sumCards);
        }

        /// <summary>
        /// A null or empty policy description becomes ""; any other description passes through
        /// RichTextCleaner before the policy view renders it.
        /// </summary>
        private string AddPolicyLink() {
            var descr = EpicBoardService.PolicyDescription();
            var model = new PolicyViewModel {
                Description = !String.IsNullOrEmpty(descr) ? RichTextCleaner.CleanForDisplay(descr) : "",
                UserCanCustomize = EpicBoardService.CanMemberCustomizeBoard
            };
            return RazorUtility.GetRazorViewAsString(model, "~/Views/EpicBoard/policy.cshtml");
        }

        protected override IAttributeDefinition ColumnByAttributeDefinition {
            get { return _metaModel.GetAttributeDefinition("Epic.Status"); }
        }

        protected override string BoardName { get { return "EpicBoard"; } }

        /// <summary>
        /// Builds the full CardAsset first, with color, aging and side columns, and then renders
        /// it.
        /// </summary>
        protected override object CreateCard(Asset item, AssetList siblings) {
            return CreateCard(GetCardAsset(item), siblings);
        }

        private object CreateCard(CardAsset cardAsset, AssetList siblings) {
            // An empty V1Container is passed as the card's action menu, so the card view receives
            // no menu content.
            var viewData = CreateEpicCardViewData(cardAsset, siblings, new V1Container());
            return RazorUtility.GetRazorViewAsString(viewData, "~/Views/EpicBoard/card.cshtml");
        }

        /// <summary>
        /// The color CSS class and tooltip come from the color service. ListTypeColor is the
        /// category color name in lowercase, for example "Blue" becomes "blue", or "" when the
        /// category has none. Left, Right and Tab each render the column the board service names
        /// for that side of the card.
        /// </summary>
        private CardAsset GetCardAsset(Asset asset) {
            var ColorInfo = EpicBoardColorService.ColorByInfoFor(asset);

            var cardAsset = new CardAsset(
                asset,
                ColumnByAttributeDefinition,
                EpicBoardService.Thresholds,
                EpicBoardService.CurrentProjectCycleRange) {
                Color = ColorInfo.CssClass,
                ListTypeColor = asset.GetAttributeValueOrDefault<string>("Category.ColorName", string.Empty).ToLowerInvariant(),
                ToolTip = ColorInfo.ToolTip,
                Left = GetColumnRenderer(EpicBoardService.GetLeftSideColumnName(), asset),
                Right = GetColumnRenderer(EpicBoardService.GetRightSideColumnName(), asset),
                Tab = GetColumnRenderer(EpicBoardService.GetTabColumnName(), asset),
                IsCardAgingEnabled = IsCardAgingEnabled
            };
            return cardAsset;
        }

        /// <summary>
        /// The keys added here are the names the card view reads. The title is rendered read-only,
        /// and siblings is passed through as context for that control.
        /// </summary>
        protected ViewDataDictionary CreateEpicCardViewData(CardAsset cardAsset, AssetList siblings, IRenderable actionMenuSettings) {
            var viewData = new ViewDataDictionary();
            viewData.Add("cardAsset", cardAsset);
            viewData.Add("ActionMenu", actionMenuSettings);

            viewData.Add("Title", ControlManager.GetRenderableControl(cardAsset.Title, ControlInfo.RenderMode.ReadOnly, null, siblings));
            viewData.Add("BlockingIssues", Locator.Resolve<IBlockingIssuesIndicator>().CreateFor(cardAsset));
            viewData.Add("boardName", this.BoardName);
            return viewData;
        }

        /// <summary>
        /// The epic board shows no main card.
        /// </summary>
        protected override bool HasMainCard {
            get { return false; }
        }

        /// <summary>
        /// The epic board shows no right-hand summary.
        /// </summary>
        protected override bool HasRightSummary {
            get { return false; }
        }

        /// <summary>
        /// An empty container stands in for the pager, so the board renders no paging controls.
        /// </summary>
        protected override IRenderable CreatePagerControl() {
            return new V1Container(); ;
        }

        protected override IAttributeDefinition GroupByAttributeDefinition { get { return EpicBoardService.GroupByRelation; } }

        /// <summary>
        /// A new strategy is built on each access, and GroupByAttributeDefinition is read from the
        /// service each time. Precedence: no group-by means no grouping; a multivalue relation is
        /// checked before the related asset type; then Scope, Team and Release each have their own
        /// strategy; any other relation uses the generic grouping strategy.
        /// </summary>
        private GroupingStrategy MyGroupingStrategy {
            get {
                if(null == GroupByAttributeDefinition) {
                    return new NonGroupingGroupingStrategy(_services);
                }
                if(GroupByAttributeDefinition.IsMultivalue) {
                    return new MultivalueGroupingStrategy(GroupByAttributeDefinition, EpicBoardService.ReverseOrder, EpicBoardService.IsNoneGroupedOnBottom, _services, _localizer, _filterMeta, Settings, _metaModel);
                }
                if(null != GroupByAttributeDefinition && GroupByAttributeDefinition.RelatedAssetType == _meta.GetAssetType("Scope")) {
                    return new ScopeGroupingStrategy(_services, GroupByAttributeDefinition, EpicBoardService.ReverseOrder, EpicBoardService.IsNoneGroupedOnBottom, GetScopeContext(), _localizer, _rollupStateService);
                }
                if(null != GroupByAttributeDefinition && GroupByAttributeDefinition.RelatedAssetType == _meta.GetAssetType("Team")) {
                    return new TeamGroupingStrategy(_services, GroupByAttributeDefinition, EpicBoardService.ReverseOrder, EpicBoardService.IsNoneGroupedOnBottom, GetScopeContext(), _localizer, _rollupStateService);
                }
                if(null != GroupByAttributeDefinition && GroupByAttributeDefinition.RelatedAssetType == _meta.GetAssetType("Release")) {
                    return new ReleaseGroupingStrategy(_services, GroupByAttributeDefinition, EpicBoardService.ReverseOrder, EpicBoardService.IsNoneGroupedOnBottom, GetScopeContext(), _localizer, _rollupStateService);
                }
                return new GroupingGroupingStrategy(_services, GroupByAttributeDefinition, EpicBoardService.ReverseOrder, EpicBoardService.IsNoneGroupedOnBottom, GetScopeContext(), _localizer, _rollupStateService);
            }
        }

        protected override string BoardResizeResolverPath {
            get {
                // A non-null room context selects the planning-room resize path; otherwise the
                // workitem-planning path is used.
                return !ContextManager.RoomContext.IsNull ? "PlanningRoom/EpicBoard/Resize/" : "Planning/WorkitemPlanning/EpicBoard/Resize/";
            }
        }

        /// <summary>
        /// The needed attributes and color fields are added before the grouping strategy runs the
        /// query, so the strategy works on the complete selection.
        /// </summary>
        protected override IQueryResult ExecuteQuery() {
            IQuery2 epicboardQuery = QuerySettingsBuilder.BuildQuery(Settings.Query, Settings.Query.ColumnSelectionToken);
            SelectedNeededAttributes(epicboardQuery);
            EpicBoardColorService.AddColorByFieldTo(epicboardQuery);
            return MyGroupingStrategy.ExecuteQuery(epicboardQuery);
        }

        /// <summary>
        /// A card exceeds the threshold if it is over either its column age or its cycle age.
        /// </summary>
        private bool IsThresholdExceeded(CardAsset cardAsset) {
            return cardAsset.IsOverColumnAge || cardAsset.IsOverCycleAge;
        }

        /// <summary>
        /// With the threshold filter on, only cards over a column or cycle age limit are kept. Only
        /// kept cards contribute oids to _oids, so counts and sums match what is shown.
        /// </summary>
        protected override void CreateCards(V1Div cardsWrapper, AssetList list) {
            var SeveralCardAssets = EpicBoardService.IsThresholdExceededFilterApplied
                ? list.Select(GetCardAsset).Where(IsThresholdExceeded)
                : list.Select(GetCardAsset);

            var Ids = SeveralCardAssets.Select(x => ((Asset)x).Oid).ToList();
            _oids.AddRange(Ids);

            foreach(var cardAsset in SeveralCardAssets) {
                var card = CreateCard(cardAsset, list);
                V1Div div = new V1Div();
                // AddStuff puts the attributes the client drag, drop and select scripts read on
                // the wrapper div, and the rendered card goes inside it.
                AddStuff(div, cardAsset);
                div.AddControl(card);
                cardsWrapper.AddControl(div);
            }
        }

        /// <summary>
        /// _v1_rank holds the value of the type's default order-by attribute, and data-scheme holds
        /// the scope's scheme. _v1_readonly is added only for read-only assets. A new unique ID per
        /// card lets the multi-select onclick, added only when that feature is on, refer to this
        /// container.
        /// </summary>
        private void AddStuff(V1Div div, Asset item) {
            var controlId = Gadget.UniqueID();
            div.AddClass("epic-card-container");
            div.Attributes.Add("data-trackingid", "epic-board-draggable-card");
            div.Attributes.Add("_v1_asset", item.Oid.Token);
            div.Attributes.Add("_v1_type", item.AssetType.Token);
            div.Attributes.Add("_v1_rank", item.GetAttributeValue(item.AssetType.DefaultOrderByAttribute).ToString());
            if (Helper.IsReadOnly(item)) {
                div.Attributes.Add("_v1_readonly", "true");
            }
            div.Attributes.Add("data-scheme", item.GetAttributeValue("Scope.Scheme").ToString());
            div.Attributes.Add("draggable", "true");
            div.Attributes.Add("id", controlId);
            if(_features.IsMultiCardSelectEnabled) div.Attributes.Add("onclick", "V1Next.Gadgets.MultiCardSelect.SelectCard(event, this, '" + controlId + "')");
        }

        protected override string GetColumnWidth(Oid oid, IList<Asset> relatedColumns) {
            // Every column gets the same fixed width, whatever the oid or the related columns are.
            return "100px";
        }

        /// <summary>
        /// Selects what the cards and their containers read: the status column, the rank, the name
        /// and number, the scheme, the category color, the rollup state and the blocking-issue
        /// count. Aging attributes are added only when card aging is on, and custom side columns
        /// come from the board service.
        /// </summary>
        private void SelectedNeededAttributes(IQuery2 epicQuery) {
            epicQuery.Select(ColumnByAttributeDefinition);
            epicQuery.Select(_assetType.DefaultOrderByAttribute);
            epicQuery.Select("Name");
            epicQuery.Select("Number");
            epicQuery.Select("Scope.Scheme");
            epicQuery.Select("Category.ColorName");
            epicQuery.Select("Status");
            epicQuery.Select("Status.RollupState");
            epicQuery.Select(BlockingIssuesIndicator.BlockingIssuesAssetStateClosedCountAttributeName);

            if (IsCardAgingEnabled) {
                SelectColumnAge(epicQuery);
                SelectCycleAge(epicQuery);
            }

            AddSelectionsForCustomColumns(epicQuery, EpicBoardService);
        }

        private void SelectColumnAge(IQuery2 epicQuery) {
            epicQuery.Select(CardAsset.ColumnAgeAttributeDefinition(ColumnByAttributeDefinition));
        }

        /// <summary>
        /// Runs only when the project has a cycle range. The cycle age and in-cycle attributes are
        /// selected together with the $CycleStart and $CycleEnd tokens they are evaluated against;
        /// without a range, neither the attributes nor the tokens are added.
        /// </summary>
        private void SelectCycleAge(IQuery2 epicQuery) {
            var cycleRange = EpicBoardService.CurrentProjectCycleRange;
            if(null != cycleRange) {
                epicQuery.Select(CardAsset.CycleAgeAttributeDefinition(ColumnByAttributeDefinition));
                epicQuery.Select(CardAsset.IsInCycleAttributeDefinition(ColumnByAttributeDefinition));
                epicQuery.FilterContext.Add("$CycleStart", cycleRange.Start);
                epicQuery.FilterContext.Add("$CycleEnd", cycleRange.End);
            }
        }

        /// <summary>
        /// Row keys come from the grouping strategy, not straight from the assets.
        /// </summary>
        protected override void AddRows(BoardTable taskBoardTable, IEnumerable<Asset> valuesInBoardItems) {
            foreach(var asset in MyGroupingStrategy.GetRowAssets(valuesInBoardItems)) {
                taskBoardTable.AddRowKey(asset);
            }
        }

        /// <summary>
        /// When the configuration flag is on, the base class query is used; otherwise the query is
        /// restricted to statuses that have open epics in the current scope.
        /// </summary>
        protected override IQuery2 GetColumnListQuery(IAssetType targettype) {
            if(UseStatusSelectedInScheme) {
                return base.GetColumnListQuery(targettype);
            }
            else {
                return GetColumnListQueryInternal(targettype);
            }
        }

        /// <summary>
        /// The category applicator is named in EpicBoardSettings and may change the query before
        /// $Scope is bound. The Exists filter keeps statuses whose scheme path, with $Scope bound
        /// to the board's scope context, reaches at least one epic that is not closed. Closed
        /// statuses are excluded, and the result is sorted ascending by the status default order.
        /// </summary>
        private IQuery2 GetColumnListQueryInternal(IAssetType targettype) {
            string applicatorname = ((EpicBoardSettings)Settings).ColumnQueryCategoryApplicator;
            IFilterApplicator epicColumnApplicator = _filterMeta.GetFilterApplicator(applicatorname);
            IQuery2 query = new Query2(targettype);
            query.Selection.Add(targettype.NameAttribute);
            query.Selection.Add(SelectedInSchemes);
            query.Selection.Add(Team);
            _rollupStateService.QueryStateIfAvailable(query);
            epicColumnApplicator.ModifyQuery(query);
            query.FilterContext.Add("$Scope", GetScopeContext());
            query.Filter.Exists(targettype.GetAttributeDefinition("SelectedInSchemes.Scopes[ID=$Scope].Workitems:Epic[AssetState!='Closed';-SuperAndUp:Epic[Scope=$Scope;Category=$Category;Super=$Epic];Category=$Category;SuperAndUp=$Epic]"));
            query.Filter.Exclude(targettype.GetAttributeDefinition("AssetState"), AssetState.Closed);
            query.OrderBy = query.OrderBy.MajorSort(targettype.DefaultOrderByAttribute, Order.Ascending);
            return query;
        }

        /// <summary>
        /// The grouping strategy draws the group header row for the row asset across colspan cells.
        /// </summary>
        protected override GridRow AddGroupByRowTo(GridTable gridTable, Asset rowAsset, int colspan) {
            return MyGroupingStrategy.AddGroupRow(gridTable, rowAsset, colspan);
        }

        /// <summary>
        /// Table-level drag handlers; AddCellActions puts matching handlers on each cell.
        /// </summary>
        protected override void DoOtherStuffWithDragAndDrop(GridTable table) {
            table.Attributes["ondragmarktarget"] = "V1Next.Gadgets.EpicBoard.DragMarkTarget(marking, drag)";
            table.Attributes["ondragdrop"] = "V1Next.Gadgets.EpicBoard.DragDrop(this,drag)";
        }

        protected override OidCollection GetScopeContext() {
            return EpicBoardService.GetScopeContext();
        }

        /// <summary>
        /// Builds each cell's add-epic link so a new epic starts in that cell. The column's status
        /// is always an initial value. The row's group value is added only when the row oid is not
        /// null, for example in the no-group row. IsNewBoard decides whether the hover handlers sit
        /// on the actions div or on the whole cell. The cell is then wired as a drop zone.
        /// </summary>
        protected override void AddCellActions(Asset rowAsset, Asset columnAsset, GridCell assetRowCell) {
            var actions = new V1Div("asset-actions");
            var groupContextOid = MyGroupingStrategy.GetGroupContextOid(EpicBoardService.CurrentProjectOid, rowAsset);
            var contextBubble = new OidCollection(FilterBubbleList.Oids);
            var contextBubbleContext = new FilterBubbleContext(FilterBubbleList);
            var columnInitialValue = new AssetInitialValue() {
                AttributeDefinition = ColumnByAttributeDefinition,
                Value = columnAsset.Oid.Token
            };
            contextBubbleContext.AddInitialAttributeValue(columnInitialValue);
            if(!rowAsset.Oid.IsNull) {
                var swimlaneAssetInitialValue = new AssetInitialValue() {
                    AttributeDefinition = GroupByAttributeDefinition,
                    Value = rowAsset.Oid.Token
                };
                contextBubbleContext.AddInitialAttributeValue(swimlaneAssetInitialValue);
            }
            // The initial values are serialized to JSON and URL-escaped, so characters such as &
            // or = inside values do not split the query string.
            var filterAttributeValues = Uri.EscapeDataString(Newtonsoft.Json.JsonConvert.SerializeObject(contextBubbleContext.GetInitialValuesTable()));
            var config = Uri.EscapeDataString(DetailGadget.GetModalConfig("Title'Epic", "new-epic", _localizer, false));
            var assetIconSvc = ElviRa.ServiceLocator.Locator.Resolve<IAssetIconService>();
            var addEpicIcon = assetIconSvc.GetAssetIcon("Epic", null, null, _localizer.Resolve("Link'Add New Epic"));
            var addEpicLink = new V1Link("epic");
            addEpicLink.Attributes.Add("_handler", "quick");
            addEpicLink.Attributes.Add("data-trackingid", "epic-board-cta-add-card");
            addEpicLink.Attributes.Add("data-href", $"modalwithoutcontext:/Widgets/Details/AddWorkitemWithoutContextAndTitle?Mode=AddOne&NewType=Epic&ContextOid={groupContextOid}&ContextBubble={contextBubble.ToString(",")}&config={config}&FilterAttributeValues={filterAttributeValues}"
                + (!ContextManager.RoomContext.IsNull ? $"&RoomContext={ContextManager.RoomContext}" : ""));
            addEpicLink.Add(addEpicIcon);
            actions.Add(addEpicLink);
            if(IsNewBoard) {
                var icon = new V1Svg(new IconModel("add"));
                actions.Add(icon);
                actions.Attributes.Add("onmouseover", "V1Next.Gadgets.Boards.ShowAssetActions(this)");
                actions.Attributes.Add("onmousedown", "V1Next.Gadgets.Boards.ShowAssetActions(this)");
                actions.Attributes.Add("onmouseout", "V1Next.Gadgets.Boards.HideAssetActions(this)");
            } else {
                assetRowCell.Attributes.Add("onmouseover", "V1Next.Gadgets.Boards.ShowAssetActions(this)");
                assetRowCell.Attributes.Add("onmousedown", "V1Next.Gadgets.Boards.ShowAssetActions(this)");
                assetRowCell.Attributes.Add("onmouseout", "V1Next.Gadgets.Boards.HideAssetActions(this)");
            }
            assetRowCell.Add(actions);
            assetRowCell.Attributes.Add("data-trackingid", "epic-board-column-dropzone");
            assetRowCell.Attributes.Add("ondragenter", "V1.Html.Drag.Enter(event, this, 'V1.Gadgets.TaskBoard.DragTarget(drag,bottomelement,this,pagex,pagey)', 'V1Next.Gadgets.EpicBoard.DragMarkTarget(marking, drag)')");
            assetRowCell.Attributes.Add("ondragover", "V1.Html.Drag.Over(event, this, 'V1.Gadgets.TaskBoard.DragTarget(drag,bottomelement,this,pagex,pagey)', 'V1Next.Gadgets.EpicBoard.DragMarkTarget(marking, drag)')");
            assetRowCell.Attributes.Add("ondragleave", "V1.Html.Drag.Leave(event, this)");
            assetRowCell.Attributes.Add("ondragend", "V1.Html.Drag.End(event, 'V1Next.Gadgets.EpicBoard.DragMarkTarget(marking, drag)')");
            assetRowCell.Attributes.Add("ondrop", "V1.Html.Drag.Drop(event, 'V1Next.Gadgets.EpicBoard.DragDrop(this,drag)', 'V1Next.Gadgets.EpicBoard.DragMarkTarget(marking, drag)')");
        }
    }
}
