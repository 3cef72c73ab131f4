/*
 * Renders a request board as a grid whose columns are Request.Status values and whose rows come
 * from an optional group-by relation, plus a small gadget that lists the current user's saved
 * contexts. For the board, ExecuteQuery builds the query from settings, adds the attributes that
 * cards and card wrappers read later, and hands it to a grouping strategy. AddRows,
 * AddGroupByRowTo and AddCellActions ask the same kind of strategy for row keys, group rows and
 * creation context. CreateCards renders each asset through a Razor card view and wraps it in a div
 * carrying drag and selection data. Most behaviour is driven by the board service, which is
 * resolved lazily from the panel's PanelId. ContextListGadget walks the profile's MyContexts
 * children and emits one grid row with edit and delete actions for each.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Newtonsoft.Json;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.RequestBoard;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;
using ElviRa.Web.Helpers;
using ElviRa.Web.Config;
using ElviRa.Web.Visibility;
using IUrlHelper = ElviRa.Web.Helpers.IUrlHelper;

namespace ElviRa.Web.Gadgets {
    /// <summary>
    /// Data holder for a pivot list: a heading, its localized form, and the items beneath it.
    /// </summary>
    public class RequestBoardPivotList
    {
        public string Heading { get; set; }
        public string HeadingLocalized { get; set; }
        public List<RequestBoardPivotListItem> Items { get; set; }
    }

    /// <summary>
    /// One pivot entry: a relation with its display names and values, plus Selected, IsGroupBy and
    /// IsColorBy flags.
    /// </summary>
    public class RequestBoardPivotListItem
    {
        public string Relation { get; set; }
        public string DisplayName { get; set; }
        public string DisplayNameLocalized { get; set; }
        public IEnumerable<RequestBoardPivotListValue> Values { get; set; }
        public bool Selected { get; set; }
        public bool IsGroupBy { get; set; }
        public bool IsColorBy { get; set; }
    }

    public class RequestBoardPivotListValue
    {
        public Oid Oid { get; set; }
        public string DisplayName { get; set; }
    }

    [Settings(typeof (RequestBoardSettings))]
    public class RequestBoardGadget : BoardGadgetBase {
        /// <summary>
        /// Passed on to every grouping strategy that MyGroupingStrategy builds.
        /// </summary>
        private readonly ServicesFrontEnd _services;
        /// <summary>
        /// Not readonly because the RequestBoardColorService getter fills it on first use and
        /// reuses it afterwards.
        /// </summary>
        private IRequestBoardColorService _colorService;

        /// <summary>
        /// Lazy, so ForInstance runs with Parameters["PanelId"] only on first access, after the
        /// parameters are filled in.
        /// </summary>
        private readonly Lazy<IRequestBoardService> _requestBoardService;
        private readonly IFilterMeta _filterMeta;
        /// <summary>
        /// Read only to look up the Scope asset type in MyGroupingStrategy; every other metadata
        /// lookup goes through _metaModel.
        /// </summary>
        private readonly IMetaModel _meta;
        private readonly IMetaModel _metaModel;
        private readonly FeatureToggles _features;

        /// <summary>
        /// The color service is resolved once and bound to this panel's board service, so the first
        /// access also forces the lazy board service.
        /// </summary>
        private IRequestBoardColorService RequestBoardColorService {
            get {
                return _colorService ?? (_colorService = Locator.Resolve<IRequestBoardColorService>().ForInstance(RequestBoardService));
            }
        }

        private IRequestBoardService RequestBoardService {
            get {
                return _requestBoardService.Value;
            }
        }

        /// <summary>
        /// Looks the asset type up on every access; nothing is cached.
        /// </summary>
        private IAssetType _assetType {
            get {
                return _metaModel.GetAssetType("Request");
            }
        }

        public RequestBoardGadget(
            ServicesFrontEnd services,
            ILocalizer localizer,
            IColumnManager columnManager,
            ElviRa.Web.ControlManager.IControlManager controlManager,
            IRequestBoardService requestBoardService,
            IFilterMeta filterMeta,
            IRollupStateService rollupStateService,
            IMetaModel meta,
            IUrlResolver resolver,
            IFilterManager filterManager,
            IMetaModel metaModel,
            IConfigFilterService configFilterService,
            FeatureToggles features
            )
            : base(services, localizer, columnManager, controlManager, filterMeta,rollupStateService, resolver, configFilterService, features) {

                // We need the Request Board Context to look up IRequestBoardService, which hasn't
                // been hydrated at this point.
                _requestBoardService = new Lazy<IRequestBoardService>(() => requestBoardService.ForInstance((string)Parameters["PanelId"]));
                _filterMeta = filterMeta;
                _meta = meta;
                _services = services;
                _metaModel = metaModel;
                _features = features;
        }

        /// <summary>
        /// Ensures applicators exist and registers the card-count script before the base class
        /// builds the element.
        /// </summary>
        internal override IRenderable InternalTopLevelElement {
            get {
                EnsureApplicatorsExists();
                RegisterCardCounts();
                return base.InternalTopLevelElement;
            }
        }

        protected override bool IsReportingCategories => false;

        /// <summary>
        /// Adds the filter panel, then a menu with Refresh and a Customize popup, then the policy
        /// link. The popup targets the RequestBoard page with this panel's PanelId and receives
        /// CanMemberCustomizeBoard.
        /// </summary>
        internal override void ModifyTitleBar(TitleBar titlebar) {
            AddFilterPanel(titlebar);
            var otherActions = new FluffyActionMenu(ScriptSite) { MenuButtonType = ButtonClass.ButtonType.iconButton };

            otherActions.AddAction(new RefreshGadgetAction(ID, _localizer));
            otherActions.AddAction(new MVCPagePopupAction("Customize", "RequestBoard",new Dictionary<string, object> {{"PanelId", Parameters["PanelId"]}}, _localizer.Resolve("Customize'RequestBoard"), RequestBoardService.CanMemberCustomizeBoard, false,
                _localizer.Resolve("RequestBoard'Customize'Header"), true,
                "preferences", true, true, "board-request-customize"));


            titlebar.Title = _localizer.Resolve("Title'RequestBoard");
            titlebar.AddRight(otherActions);
            titlebar.AddRight(AddPolicyLink());
        }

        /// <summary>
        /// Each # placeholder is filled in order: the card-count flag, then the gadget ID.
        /// </summary>
        protected void RegisterCardCounts() {
            ScriptSite.RegisterScript("V1Next.Gadgets.RequestBoard.RegisterCardCounts(#,#)", RequestBoardService.IsCardCountEnabled, ID);
        }

        /// <summary>
        /// Returns rendered HTML from the policy view. A null or empty policy yields an empty
        /// description; otherwise the rich text goes through CleanForDisplay first.
        /// </summary>
        private string AddPolicyLink()
        {
            string policy = RequestBoardService.PolicyDescription();

            var model = new PolicyViewModel
            {
                Description = !string.IsNullOrEmpty(policy) ? RichTextCleaner.CleanForDisplay(policy) : "",
                UserCanCustomize = RequestBoardService.CanMemberCustomizeBoard
            };

            var viewString = RazorUtility.GetRazorViewAsString(model,
                    "~/Views/RequestBoard/policy.cshtml");

            return viewString;
        }

        /// <summary>
        /// Board columns are the values of Request.Status; cards and the add-card initial values
        /// both key on this attribute.
        /// </summary>
        protected override IAttributeDefinition ColumnByAttributeDefinition {
            get { return _metaModel.GetAttributeDefinition("Request.Status"); }
        }

        protected override string BoardName => "RequestBoard";

        /// <summary>
        /// Builds one card as an HTML string. Color and tooltip come from the color service.
        /// ListTypeColor is Category.ColorName lowercased, or empty when that value is absent.
        /// Left, Right and Tab render whatever columns the board service names. The title is
        /// rendered read-only with the whole list passed as siblings.
        /// </summary>
        protected override object CreateCard(Asset item, AssetList siblings) {
            var colorByInfo = RequestBoardColorService.ColorByInfoFor(item);

            var cardAsset = new CardAsset(item, ColumnByAttributeDefinition,  new Dictionary<string, int>(), null ) {
                Color = colorByInfo.CssClass,
                ListTypeColor = item.GetAttributeValueOrDefault<string>("Category.ColorName", string.Empty).ToLowerInvariant(),
                ToolTip = colorByInfo.ToolTip,
                Left = GetColumnRenderer(RequestBoardService.GetLeftSideColumnName(), item),
                Right = GetColumnRenderer(RequestBoardService.GetRightSideColumnName(), item),
                Tab = GetColumnRenderer(RequestBoardService.GetTabColumnName(), item),
            };

            var viewData = new System.Web.Mvc.ViewDataDictionary() {
                    { "cardAsset", cardAsset },
                    { "ActionMenu", new V1Container() },
                    { "Title", ControlManager.GetRenderableControl(cardAsset.Title, ElviRa.Web.ControlManager.ControlInfo.RenderMode.ReadOnly, null, siblings) },
                    { "boardName", BoardName },
                };

            return RazorUtility.GetRazorViewAsString(viewData, "~/Views/RequestBoard/card.cshtml");
        }

        /// <summary>
        /// Each asset gets its own wrapper div carrying the attributes that client drag and
        /// selection code reads. The full list is passed along as siblings.
        /// </summary>
        protected override void CreateCards(V1Div cardsWrapper, AssetList list) {
            foreach (var item in list) {
                var card = CreateCard(item, list);
                var container = new V1Div();
                AddCardAttributes(container, item);
                container.AddControl(card);
                cardsWrapper.AddControl(container);
            }
        }

        /// <summary>
        /// The wrapper needs values that SelectNeededAttributes put into the query:
        /// DefaultOrderByAttribute for _v1_rank and Scope.Scheme for data-scheme.
        /// </summary>
        private void AddCardAttributes(V1Div div, Asset item) {
            // Generates a fresh id for every card, so the multi-select handler can find this exact
            // element.
            var cardId = Gadget.UniqueID();

            div.AddClass("request-card-container");
            div.Attributes.Add("data-trackingid", "request-board-draggable-card");
            div.Attributes.Add("_v1_asset", item.Oid.Token);
            div.Attributes.Add("_v1_type", item.AssetType.Token);
            div.Attributes.Add("_v1_rank", item.GetAttributeValue(item.AssetType.DefaultOrderByAttribute).ToString());
            // The read-only flag is only written when true; writable cards simply lack the
            // attribute.
            if (Helper.IsReadOnly(item)) {
                div.Attributes.Add("_v1_readonly", "true");
            }
            div.Attributes.Add("data-scheme", item.GetAttributeValue("Scope.Scheme").ToString());

            div.Attributes.Add("draggable", "true");
            div.Attributes.Add("id", cardId);
            // The click handler is attached only when multi-card select is enabled, with the card
            // id embedded in the script call.
            if (_features.IsMultiCardSelectEnabled) {
                div.Attributes.Add("onclick", "V1Next.Gadgets.MultiCardSelect.SelectCard(event, this, '" + cardId + "')");
            }
       }

        protected override bool HasMainCard => false;

        protected override bool HasRightSummary => false;

        /// <summary>
        /// An empty container is returned, so no pager controls are rendered.
        /// </summary>
        protected override IRenderable CreatePagerControl() {
            return new V1Container();
        }

        /// <summary>
        /// May be null, which MyGroupingStrategy treats as no grouping.
        /// </summary>
        protected override IAttributeDefinition GroupByAttributeDefinition {
            get { return RequestBoardService.GroupByRelation; }
        }

        /// <summary>
        /// Builds a new strategy on every access, so calls share no strategy state. The checks run
        /// in order: null gives no grouping; a multi-value relation gives
        /// MultivalueGroupingStrategy even if it points to Scope; a single-value relation to Scope
        /// gives ScopeGroupingStrategy; anything else gives GroupingGroupingStrategy.
        /// </summary>
        private GroupingStrategy MyGroupingStrategy {
            get {
                var def = GroupByAttributeDefinition;
                if (def == null) {
                    return new NonGroupingGroupingStrategy(_services);
                }

                if (def.IsMultivalue) {
                    return new MultivalueGroupingStrategy(def, RequestBoardService.ReverseOrder, RequestBoardService.IsNoneGroupedOnBottom, _services, _localizer, _filterMeta, Settings, _metaModel);
                }
                if (GroupByAttributeDefinition != null && GroupByAttributeDefinition.RelatedAssetType == _meta.GetAssetType("Scope")) {
                    return new ScopeGroupingStrategy(_services, GroupByAttributeDefinition, RequestBoardService.ReverseOrder, RequestBoardService.IsNoneGroupedOnBottom, GetScopeContext(), _localizer, _rollupStateService);
                }
                return new GroupingGroupingStrategy(_services, def, RequestBoardService.ReverseOrder, RequestBoardService.IsNoneGroupedOnBottom, GetScopeContext(), _localizer, _rollupStateService);
            }
        }

        /// <summary>
        /// Chooses the planning-room resize route whenever a room context is set, and the
        /// workitem-planning route otherwise.
        /// </summary>
        protected override string BoardResizeResolverPath {
            get {
                return ContextManager.RoomContext.IsNull
                    ? "Planning/WorkitemPlanning/RequestBoard/Resize/"
                    : "PlanningRoom/RequestBoard/Resize/";
            }
        }

        protected override IQueryResult ExecuteQuery() {
            // Starts from the saved query settings and their column selection token.
            var query = QuerySettingsBuilder.BuildQuery(Settings.Query, Settings.Query.ColumnSelectionToken);
            // Does not call base implementation
            SelectNeededAttributes(query);
            // Adds the color field after the fixed selections, so every one of them is in place
            // before the grouping strategy runs the query.
            RequestBoardColorService.AddColorByFieldTo(query);
            return MyGroupingStrategy.ExecuteQuery(query);
        }

        /// <summary>
        /// These selections feed later reads: the status column for placing cards,
        /// Category.ColorName for ListTypeColor, and the rank and Scope.Scheme for card wrapper
        /// attributes. Custom columns come from the board service's configuration.
        /// </summary>
        private void SelectNeededAttributes(IQuery2 query) {
            query.Select(ColumnByAttributeDefinition);
            query.Select(_assetType.DefaultOrderByAttribute);
            query.Select("Name");
            query.Select("Number");
            query.Select("Owner.Name");
            query.Select("Scope.Scheme");
            query.Select("Category.ColorName");

            AddSelectionsForCustomColumns(query, RequestBoardService);
        }

        /// <summary>
        /// Registers one row key for each row asset the grouping strategy derives from the board's
        /// items.
        /// </summary>
        protected override void AddRows(BoardTable taskBoardTable, IEnumerable<Asset> valuesInBoardItems) {
            foreach (var item in MyGroupingStrategy.GetRowAssets(valuesInBoardItems)) {
                taskBoardTable.AddRowKey(item);
            }
        }

        protected override OidCollection GetScopeContext() {
            return RequestBoardService.GetScopeContext();
        }

        /// <summary>
        /// Every column gets a fixed 100px, whatever its OID or related columns.
        /// </summary>
        protected override string GetColumnWidth(Oid oid, IList<Asset> relatedColumns) {
            return "100px";
        }

        protected override GridRow AddGroupByRowTo(GridTable gridTable, Asset rowAsset, int colspan) {
            return MyGroupingStrategy.AddGroupRow(gridTable, rowAsset, colspan);
        }
        /// <summary>
        /// Builds the add-request control for one cell and wires the cell for drops. The new
        /// request is seeded with this cell's column value and, when the row is a real asset, its
        /// group-by value. For example, with column token S and row token R, both pairs go into the
        /// initial values. A row with a null OID contributes only the status.
        /// </summary>
        protected override void AddCellActions(Asset rowAsset, Asset columnAsset, GridCell assetRowCell) {

            var addLink = new V1Div("asset-actions");
            // Creation context OID
            var groupContextOid = MyGroupingStrategy.GetGroupContextOid(RequestBoardService.CurrentProjectOid, rowAsset);

            // Bubble OIDs
            var bubbleOids = new OidCollection(FilterBubbleList.Oids);

            // Initial values
            var filterBubbleInitial = new FilterBubbleContext(FilterBubbleList);
            var assetIV = new AssetInitialValue
            {
                AttributeDefinition = ColumnByAttributeDefinition,
                Value = columnAsset.Oid.Token
            };
            filterBubbleInitial.AddInitialAttributeValue(assetIV);

            if (!rowAsset.Oid.IsNull) {

                var assetInitialValue = new AssetInitialValue() {
                    AttributeDefinition = GroupByAttributeDefinition,
                    Value = rowAsset.Oid.Token
                };

                filterBubbleInitial.AddInitialAttributeValue(assetInitialValue);
            }

            var fbContext = filterBubbleInitial.GetInitialValuesTable();
            // The initial-values table is serialized to JSON and then percent-escaped so it can
            // travel as a single query-string value.
            var fbContextJson = Uri.EscapeDataString(JsonConvert.SerializeObject(fbContext));

            var actionConfigString = Uri.EscapeDataString(DetailGadget.GetModalConfig("Title'Request", "new-request", _localizer, false));

            var iconService = Locator.Resolve<IAssetIconService>();
            var icon = iconService.GetAssetIcon("Request", null, null, _localizer.Resolve("Link'Add New Request"));
            var addIcon = new V1Link("request");

            addIcon.Attributes.Add("_handler", "quick");
            addIcon.Attributes.Add("data-trackingid", "request-board-cta-add-card");

            // Bubble OIDs are joined with commas; the config and filter values were escaped above.
            var addLinkUrl = "modalwithoutcontext:/Widgets/Details/AddWorkitemWithoutContextAndTitle?Mode=AddOne&NewType=Request&ContextOid=" + groupContextOid +
                "&ContextBubble=" + bubbleOids.ToString(",") + "&config=" + actionConfigString + "&FilterAttributeValues=" + fbContextJson;

            // The room context is appended only when one is set.
            if(!ContextManager.RoomContext.IsNull) {
                addLinkUrl += "&RoomContext=" + ContextManager.RoomContext;
            }

            addIcon.Attributes.Add("data-href", addLinkUrl);

            addIcon.Add(icon);
            addLink.Add(addIcon);

            // On new boards the hover handlers sit on the action div and an extra add icon is
            // shown; otherwise the handlers are put on the whole cell.
            if (IsNewBoard) {
                var addMore = new V1Svg(new IconModel("add"));
                addLink.Add(addMore);

                addLink.Attributes.Add("onmouseover", "V1Next.Gadgets.Boards.ShowAssetActions(this)");
                addLink.Attributes.Add("onmousedown", "V1Next.Gadgets.Boards.ShowAssetActions(this)");
                addLink.Attributes.Add("onmouseout", "V1Next.Gadgets.Boards.HideAssetActions(this)");
            }
            else {
                assetRowCell.Attributes.Add("onmouseover", "V1Next.Gadgets.Boards.ShowAssetActions(this)");
                assetRowCell.Attributes.Add("onmousedown", "V1Next.Gadgets.Boards.ShowAssetActions(this)");
                assetRowCell.Attributes.Add("onmouseout", "V1Next.Gadgets.Boards.HideAssetActions(this)");
            }

            assetRowCell.Add(addLink);
            assetRowCell.Attributes.Add("data-trackingid", "request-board-column-dropzone");


            // Enter and over both pass the task board's drag-target check and the request board's
            // marking callback. Leave only clears state. End and drop pass the marking callback
            // too, and drop also calls the request board's DragDrop.
            assetRowCell.Attributes.Add("ondragenter", "V1.Html.Drag.Enter(event, this, 'V1.Gadgets.TaskBoard.DragTarget(drag,bottomelement,this,pagex,pagey)', 'V1Next.Gadgets.RequestBoard.DragMarkTarget(marking, drag)')");
            assetRowCell.Attributes.Add("ondragover", "V1.Html.Drag.Over(event, this, 'V1.Gadgets.TaskBoard.DragTarget(drag,bottomelement,this,pagex,pagey)', 'V1Next.Gadgets.RequestBoard.DragMarkTarget(marking, drag)')");
            assetRowCell.Attributes.Add("ondragleave", "V1.Html.Drag.Leave(event, this)");
            assetRowCell.Attributes.Add("ondragend", "V1.Html.Drag.End(event, 'V1Next.Gadgets.RequestBoard.DragMarkTarget(marking, drag)')");
            assetRowCell.Attributes.Add("ondrop", "V1.Html.Drag.Drop(event, 'V1Next.Gadgets.RequestBoard.DragDrop(this,drag)', 'V1Next.Gadgets.RequestBoard\t.DragMarkTarget(marking, drag)')");
        }
    }

    /// <summary>
    /// Shows the current user's saved contexts as a grid, with an Add link in the title bar.
    /// </summary>
    [Settings(typeof(ContextListSettings))]
    public class ContextListGadget : Gadget {

        /// <summary>
        /// Narrows the base settings to this gadget's settings type.
        /// </summary>
        protected ContextListSettings Settings {
            get { return (ContextListSettings) base.Settings; }
        }

        /// <summary>
        /// The title bar comes before the grid inside the wrapper div.
        /// </summary>
        protected override ICompositeRenderable TopLevelElement {
            get {
                return new V1Div("myfilters grid") {
                    CreateTitlebar(),
                    BuildGrid()
                };
            }
        }

        /// <summary>
        /// The header row is added before the body rows.
        /// </summary>
        private IRenderable BuildGrid() {
            var grid = new GridTable("filtergrid gridtable");
            grid.Attributes.Add("cellspacing", "0");
            grid.Attributes.Add("cellpadding", "0");
            grid.Attributes.Add("width", "100%");

            AddHeaderRow(grid);
            AddChildRows(grid);

            return grid;
        }

        /// <summary>
        /// The popup URL carries AddControl as Page and an empty Target. The click handler is wired
        /// through the V1Link overload of HookEvent.
        /// </summary>
        private IRenderable CreateAddLink() {
            var nav = new V1Url();
            var pagepath = Settings.AddControl;
            nav.SetParameter("Page", pagepath);
            nav.SetParameter("Target", "");

            var link = new V1Link {
                Text = Global.Loc.Resolve("Link'Add")
            };
            HookEvent(link, "click", Web.ScriptSite.FormatScript("V1.Widgets.PopWindow(#,event)", nav.ToString()));

            var holder = new V1Div("actions create-btn");
            holder.AddControl(link);
            return holder;
        }

        private void AddHeaderRow(GridTable grid) {
            var gridrow = grid.Head.NewRow("header");
            gridrow.Attributes.Add("_v1_colheader", "ContextList_u");
            gridrow.NewCell().AddControl(Global.Loc.Resolve("ColumnTitle'Name"));
            gridrow.NewCell().AddControl(Global.Loc.Resolve("ColumnTitle'Actions"));
        }

        /// <summary>
        /// Each child profile yields a row with its HTML-encoded value and Edit and Delete popups
        /// that target the child's profile path. count tracks the rows added; when it stays zero, a
        /// single no-results cell spanning both columns is added instead.
        /// </summary>
        private void AddChildRows(GridTable grid) {
            var data = Global.CurrentUserProfile["//MyContexts"];
            var count = 0;
            var childiter = new ElviRa.Profile.ChildEnumeratingProfile(data);
            foreach(var childprofile in childiter) {
                var row = grid.NewRowInDefaultBody("gg");
                row.NewCell("gg name").AddControl(HttpUtility.HtmlEncode(childprofile.Value));

                var actions = new FluffyActionMenu(ScriptSite) { MenuButtonType = Controls.ButtonClass.ButtonType.gridrow };
                var editmap = new System.Collections.Specialized.ListDictionary();
                editmap["Page"] = Settings.EditControl;
                editmap["Target"] = childprofile.Path;

                actions.AddAction(new ModalPopupAction(Global.Loc.Resolve("Link'Edit"), editmap, true));

                var deletemap = new System.Collections.Specialized.ListDictionary();
                deletemap["Page"] = Settings.DeleteControl;
                deletemap["Target"] = childprofile.Path;

                actions.AddAction(new ModalPopupAction(Global.Loc.Resolve("Link'Delete"), deletemap));
                row.NewCell("gg").AddControl(actions);

                count += 1;
            }

            if(count == 0) {
                var row = grid.NewRowInDefaultBody();
                var noresults = row.NewCell("center");
                noresults.AddClass("noresults");
                noresults.Attributes.Add("colspan", "2");
                noresults.AddControl(Global.Loc.Resolve("Title'No Results To Display"));
            }
        }

        /// <summary>
        /// The title bar is keyed by the settings' profile path, and its title is localized from
        /// the settings title.
        /// </summary>
        private IRenderable CreateTitlebar() {
            var titlebar = new TitleBar(Settings.ProfilePath) {
                Title = Global.Loc.Resolve(Settings.Title)
            };
            titlebar.AddRight(CreateAddLink());
            return titlebar;
        }

        /// <summary>
        /// Writes the handler as an "on"-prefixed attribute, so "click" becomes onclick.
        /// </summary>
        private void HookEvent(V1ControlRenderer ctrl, string eventname, string code) {
            ctrl.Attributes.Add("on" + eventname, code);
        }

        /// <summary>
        /// For a click on a link with no Href, sets a void href and appends ";return false;" so the
        /// browser does not follow it. For example, the code "F()" becomes "F();return false;". Any
        /// other link or event is passed through unchanged.
        /// </summary>
        private void HookEvent(V1Link ctrl, string eventname, string code) {
            if(eventname == "click" && string.IsNullOrEmpty(ctrl.Href)) {
                ctrl.Href = "javascript:void(0);";
                code += ";return false;";
            }
            // The cast selects the base overload; without it this call would resolve back to
            // itself.
            HookEvent((V1ControlRenderer) ctrl, eventname, code);
        }
    }
}
