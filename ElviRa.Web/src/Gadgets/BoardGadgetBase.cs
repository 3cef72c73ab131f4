/*
 * Builds the HTML and client-script setup for a board gadget. The board is a grid: columns come
 * from the assets related through ColumnByAttributeDefinition, rows (lanes) are the top-level
 * assets of the subclass query, and each cell holds the child cards that fall into both.
 * InternalTopLevelElement drives rendering in this order: script registration, the optional
 * coupled filter gadget, stale-data polling, GetBoardTable, and then one of three outputs (a
 * no-results message, a card-limit warning, or RenderTable followed by resizer registration).
 * Subclasses supply the query, cards, column widths and lane headers through abstract members and
 * virtual hooks. The query result, column list, column oids and collapse state are loaded lazily
 * into fields and reused for the life of the instance. When the new-board feature is on, collapsed
 * columns and rows are read through filter-meta resolvers under BoardResizeResolverPath and passed
 * to the client resizer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Web.ControlManager;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.Filters;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.Util.ColumnSelection;
using ElviRa.Meta;
using ElviRa.Web.Gadgets.StoryBoard;

namespace ElviRa.Web.Gadgets {
	public abstract class BoardGadgetBase : BaseGadget {
		protected readonly IDataRetriever _dataRetriever;
		protected readonly ILocalizer _localizer;
		protected readonly IControlManager _controlManager;
		/// <summary>
		/// Supplies the context handed to the coupled filter gadget and the resolvers that load
		/// stored collapse state.
		/// </summary>
		readonly IFilterMeta _filterMeta;

		/// <summary>
		/// Created on first read of FilterBubbleList and reused afterwards.
		/// </summary>
		FilterBubbleContext _filterBubbleList;
		protected readonly IRollupStateService _rollupStateService;
		protected readonly IColumnManager _columnManager;
		protected readonly IUrlResolver _resolver;
		readonly IConfigFilterService _configFilterService;
		readonly FeatureToggles _features;

		/// <summary>
		/// Built by EnsureFilterExists only when Settings.Filter.Value is non-null; otherwise it
		/// stays null and FilterPanel returns null.
		/// </summary>
		V1ControlRenderer _filterPanel;

		/// <summary>
		/// Cache behind Result, so ExecuteQuery runs at most once per gadget instance.
		/// </summary>
		IQueryResult _result;
		/// <summary>
		/// Pseudo column ids for the main-card and right-summary columns. They are used as colid
		/// and data-token values alongside real oid tokens, and they can appear in the stored
		/// collapsed-columns value.
		/// </summary>
		protected const string MainCardToken = "MainCardToken";
		protected const string RightSummaryToken = "RightSummaryToken";
		protected AssetList _columnList;
		private List<Oid> _columnOids;
		private OidCollection _collapsedColumns;
		/// <summary>
		/// Null means the stored value has not been read yet; after the first read the cached bool
		/// is reused.
		/// </summary>
		private bool? _isMainCardCollapsed;
		private bool? _isRightSummaryCollapsed;
		private OidCollection _collapsedRows;
		/// <summary>
		/// Each card's value of this attribute decides its column, and the attribute's related
		/// asset type is the type queried for the column list.
		/// </summary>
		protected abstract IAttributeDefinition ColumnByAttributeDefinition { get; }
		/// <summary>
		/// May be null. RenderTable checks for null before reading schemes or adding the
		/// lane-definition attribute.
		/// </summary>
		protected abstract IAttributeDefinition GroupByAttributeDefinition { get; }
		protected abstract string BoardName { get; }
		protected abstract bool HasMainCard { get; }
		protected abstract bool HasRightSummary { get; }
		protected abstract string BoardResizeResolverPath { get; }
		protected abstract IRenderable CreatePagerControl();
		protected abstract IQueryResult ExecuteQuery();
		/// <summary>
		/// Called only for cells whose card list is non-empty.
		/// </summary>
		protected abstract void CreateCards(V1Div cardsWrapper, AssetList list);
		protected abstract object CreateCard(Asset item, AssetList siblings);
		/// <summary>
		/// Called with Oid.Null for the main-card and summary columns. It is not called at all on
		/// the new board, where widths are left empty.
		/// </summary>
		protected abstract string GetColumnWidth(Oid oid, IList<Asset> relatedColumns);

		protected BoardGadgetBase(IDataRetriever services, ILocalizer localizer, IColumnManager columnManager, IControlManager controlManager,
			IFilterMeta filterMeta, IRollupStateService rollupStateService, IUrlResolver resolver, IConfigFilterService configFilterService, FeatureToggles features) {
			_dataRetriever = services;
			_localizer = localizer;
			_columnManager = columnManager;
			_controlManager = controlManager;
			_filterMeta = filterMeta;
			_rollupStateService = rollupStateService;
			_resolver = resolver;
			_configFilterService = configFilterService;
			_features = features;
		}

		protected IBoardGadgetBaseSettings Settings {
			// A direct cast, so it throws InvalidCastException if the base settings object does
			// not implement IBoardGadgetBaseSettings.
			get { return (IBoardGadgetBaseSettings)base.Settings; }
		}

		protected override string GadgetClass {
			get {
				// For example, a base class of "gadget" on the new board yields "gadget board
				// new-board".
				return base.GadgetClass + " board" + (IsNewBoard ? " new-board" : "");
			}
		}

		/// <summary>
		/// Copied into the newcardurl attribute of each cell-add element.
		/// </summary>
		protected virtual string NewCardUrl {
			get { return null; }
		}

		/// <summary>
		/// When true, ColumnList inserts, as the first column, an asset of the column type that has
		/// no oid; GetColumnName labels that column "None".
		/// </summary>
		protected virtual bool IncludeNoneColumn {
			get { return true; }
		}

		protected bool IsNewBoard => _features.IsNewBoardEnabled;

		/// <summary>
		/// Both resolver paths extend the subclass path, for example BoardResizeResolverPath
		/// followed by "CollapsedColumns".
		/// </summary>
		private string CollapsedColumnsResolverPath => BoardResizeResolverPath + "CollapsedColumns";
		private string CollapsedRowsResolverPath => BoardResizeResolverPath + "CollapsedRows";

		public FilterBubbleContext FilterBubbleList {
			// Built once from the filter meta, the query settings and an empty string array.
			get { return _filterBubbleList ?? (_filterBubbleList = new FilterBubbleContext(FilterMeta, Settings.Query, new string[] { }, _configFilterService)); }
		}

		public V1ControlRenderer FilterPanel {
			get {
				EnsureFilterExists();
				return _filterPanel;
			}
		}

		protected virtual bool IsCardAgingEnabled { get; } = true;

		/// <summary>
		/// EnsureFilterExists must run before the coupled filter gadget is created so that the
		/// filter panel exists. The board table is built after the top action bar and before the
		/// bottom one.
		/// </summary>
		internal override IRenderable InternalTopLevelElement {
			get {
				ScriptSite.Uses("V1.Gadgets.TaskBoard");
				ScriptSite.Uses("V1.Gadgets.BlockingIssue");
				ScriptSite.Uses("V1.MenuItems");

				ScriptSite.RegisterOneTimeScript("V1.Gadgets.BlockingIssue.ModalizeLinks", "V1.Gadgets.BlockingIssue.ModalizeLinks(#)", ID);


				V1Div wrapperDiv = new V1Div();
				wrapperDiv.AddClass("wrapper");

				EnsureFilterExists();

				// Only in the coupled mode does the gadget register and announce the "GadgetSync"
				// channel and embed the filter gadget inside its own wrapper.
				if (Settings.FilterCoupledWithBoard) {
					RegisterSync("GadgetSync");
					AnnounceSync("GadgetSync");
					Gadget filterGadget = CreateFilterGadget();
					wrapperDiv.AddControl(filterGadget);
				}

				ScriptSite.RegisterOneTimeScript("V1.Gadgets.TaskBoard.Refresh", "V1.Gadgets.TaskBoard.Refresh(#)", ID);

			var scopes = ContextManager.ScopeContext.Select(oid => oid.Token);
			var isDataStaleUrl = _resolver.MvcAction("IsDataStale", "StaleDataPolling", null);
			var roomPollingInterval = AppSettings.RoomPollingInterval;
			var roomPollingInactiveTimeout = AppSettings.RoomPollingInactiveTimeout;
			// The render time in UTC ISO-8601 is sent to the client with the stale-data URL, the
			// interval and the inactivity timeout.
			var lastTimeRefreshed = DateTime.UtcNow.ToIso8601();

			var pollingJson = new Dictionary<string, object>
			{
				{"staleDataUrl", isDataStaleUrl},
				{"pollingInterval", roomPollingInterval},
				{"inactivityTimeout", roomPollingInactiveTimeout},
				{"lastTimeRefreshed", lastTimeRefreshed}
			};

			if (IsPollingEnabled())
			{
				ScriptSite.RegisterScript("V1Next.Gadgets.Boards.RegisterPolledUpdates(#)", Newtonsoft.Json.JsonConvert.SerializeObject(pollingJson));
			}

				CreateActionBar(wrapperDiv, "top");

				// Reading the table runs the query through Result if it has not run yet.
				var boardTable = GetBoardTable();

				// The no-results branch tests lanes, not cards, so lanes with no cards still
				// render a table. The warning branch compares the total card count: with CardLimit
				// 500 and 650 bucketed cards, the warning shows 650 unless BypassWarning is set.
				if (boardTable.RowKeys.Count == 0) {
					wrapperDiv.AddControl(new V1Div("no-results") { _localizer.Resolve("Title'No Results To Display") });
				} else if (boardTable.Count > CardLimit && !Parameters.BypassWarning) {
					wrapperDiv.AddControl(ApplyFiltersCallToAction(boardTable.Count));
				} else {
					RenderTable(wrapperDiv, boardTable);
					// The resizer is registered only when the table itself is rendered.
					RegisterBoardResizer();
				}

				CreateActionBar(wrapperDiv, "bottom");
				CreateCardSelectionNotifier(wrapperDiv);
				return wrapperDiv;
			}
		}

		protected IQueryResult Result {
			get {
				if (_result == null) {
					EnsureFilterExists();
					_result = ExecuteQuery();
				}

				return _result;
			}
		}

		protected void AddFilterPanel(TitleBar container) {
			// The panel is created first, so the container receives whatever EnsureFilterExists
			// produced.
			EnsureFilterExists();
			container.AddRight(_filterPanel);
		}

		protected override IRenderable CreateFooter() {
			// A single-row footer table with four cells classed l, foot, c and r.
			GridTable table = new GridTable("footer");
			GridRow row = table.NewRowInDefaultBody();
			row.NewCell("l");
			row.NewCell("foot");
			row.NewCell("c");
			row.NewCell("r");
			return table;
		}

		/// <summary>
		/// The filter gadget receives the board's settings plus FromGrid, the filter-meta context
		/// and this gadget's ID, which ties it back to this board.
		/// </summary>
		public Gadget CreateFilterGadget() {
			var parameters = new GadgetParameters();
			const string fromGridToken = "FromGrid";
			parameters[fromGridToken] = true;
			const string filterMetaContextToken = "FilterMetaContext";
			parameters[filterMetaContextToken] = _filterMeta.Context;
			const string gadgetIDToken = "GadgetId";
			parameters[gadgetIDToken] = ID;
			return Gadget.Create(typeof(FilterGadget), this.Settings, parameters);
		}

		protected virtual void CreateActionBar(V1Div wrapperDiv, string cssClass) { }

		protected virtual void EnsureFilterExists() {
			// Builds the panel once. The _v1_container_id attribute carries this gadget's ID on
			// the panel element.
			if (Settings.Filter.Value != null && _filterPanel == null) {
				_filterPanel = new TaskBoardFilterPanel(Settings.Filter.FilterItems).BuildControls();
				_filterPanel.Attributes.Add("_v1_container_id", ID);
			}
		}

		protected void EnsureApplicatorsExists() {
			// Adds the visible custom and "more" applicators only when the query has no company
			// filter applicators yet.
			if(Settings.Query.CompanyFilterApplicators.Count() == 0)
			{
				QuerySettingsBuilder.EnsureVisibleCustomAndMoreApplicators(Settings.Query);
			}
		}

		protected virtual void AddRows(BoardTable taskBoardTable, IEnumerable<Asset> assets) {
			// Every top-level asset in the query result becomes a lane, in result order.
			Result.Assets.ForEach(group => taskBoardTable.AddRowKey(group));
		}

		/// <summary>
		/// Adds columns in ColumnList order and fills the oid-to-column map that the status
		/// function later reads. If two columns share an oid, both are added as columns, but the
		/// map keeps the later one.
		/// </summary>
		void AssignStatuses(Dictionary<Oid, Asset> statusesByOid, BoardTable table) {
			ColumnList.ForEach(status => {
				table.AddColumnKey(status);
				statusesByOid[status.Oid] = status;
			});
		}
		/// <summary>
		/// Returns the function that maps a card to its column asset.
		/// </summary>
		Func<Asset, Asset> GetStatusFunc(Dictionary<Oid, Asset> statusesByOid) {
			if (IsReportingCategories) {
					// In reporting-category mode the column is chosen by the rollup state found at
					// the column attribute's token with ".RollupState" appended, not by the
					// related asset itself.
					var statusDef = (ColumnByAttributeDefinition.Token + ".RollupState").ToAttributeDefinition();
					var statusType = "EpicStatus".ToAssetType();

				return cardAsset => {
					var value = cardAsset.GetAttributeValue(statusDef);
					// A DBNull value maps to the EpicStatus oid with id 0; otherwise the value is
					// unboxed as a byte. Unboxing throws if the stored value is not a byte. The
					// indexer throws KeyNotFoundException when no column has that oid.
					var oid = DBNull.Value.Equals(value) ? new Oid(statusType, 0) :  new Oid(statusType, (byte)value);
					return statusesByOid[oid];
				};
			}

				// In the normal mode a card whose status oid has no column returns null, and the
				// card is then left off the board.
				return cardAsset => {
					var cardsStatusOid = (Oid)cardAsset.GetAttribute(ColumnByAttributeDefinition).Value;
					if (!statusesByOid.ContainsKey(cardsStatusOid))
					{
						return null;
					}
					return statusesByOid[cardsStatusOid];
				};
		}

		/// <summary>
		/// Buckets each lane's Children into cells. A cell's list is created when its first card
		/// arrives. Cards whose key is null are dropped, so they count neither toward Count nor
		/// toward CardLimit.
		/// </summary>
		protected virtual void AddAssetToStatusGrouping(Dictionary<Oid, Asset> statusesByOid, BoardTable table) {
			Func<Asset, Asset> statusFunc = GetStatusFunc(statusesByOid);
			foreach(var groupBy in Result.Assets)
			{
				foreach(var card in groupBy.Children)
				{
					var key = statusFunc(card);
					if(key!=null)
					{
						var subTable = table[key, groupBy];
						if(subTable==null)
						{
							table[key, groupBy] = subTable = new AssetList();
						}
						subTable.Add(card);
					}
				}
			}
		}

		protected virtual BoardTable GetBoardTable() {
			var boardTable = new BoardTable();
			var statusesByOid = new Dictionary<Oid, Asset>();

			// Columns must be assigned before grouping, because grouping reads the map this step
			// fills.
			AssignStatuses(statusesByOid, boardTable);
			AddRows(boardTable, Result.Assets);
			AddAssetToStatusGrouping(statusesByOid, boardTable);

			return boardTable;
		}

		/// <summary>
		/// Builds one synthetic EpicStatus column per RollupState enum value. Its oid id is the
		/// value's byte, its Name is a localization key such as "RollupState'" followed by the enum
		/// name, and its RollupState attribute holds the same byte.
		/// </summary>
		protected virtual AssetList ReportingCategoriesColumnList() {
			var result = new AssetList();

				var statusType = "EpicStatus".ToAssetType();

			foreach (RollupState state in Enum.GetValues(typeof(RollupState))) {
				var status = new StandardAsset(new Oid(statusType, (byte) state));
				status.SetAttributeValue(statusType.GetAttributeDefinition("Name"), "RollupState'" + state);
				status.SetAttributeValue(statusType.GetAttributeDefinition("RollupState"), (byte)state);
				result.Add(status);
			}
			return result;
		}

		protected virtual AssetList ColumnList {
			get {
				var relatedTargetAssetType = ColumnByAttributeDefinition.RelatedAssetType;

				// For reporting categories on a StoryStatus or EpicStatus column type, the
				// synthetic list is rebuilt and overwrites the field on every read, so the cache
				// below is bypassed.
				if (IsReportingCategories && (relatedTargetAssetType == "StoryStatus".ToAssetType() || relatedTargetAssetType == "EpicStatus".ToAssetType())) {
					_columnList = ReportingCategoriesColumnList();
				}

				// For other cases the columns are retrieved once and reused. The None column is
				// inserted only on that first load.
				if (_columnList == null) {
					var statusType = ColumnByAttributeDefinition.RelatedAssetType;
					var query = GetColumnListQuery(statusType);
					_columnList = _dataRetriever.Retrieve(query).Assets.Clone();
					if (IncludeNoneColumn) {
						_columnList.Insert(0, new StandardAsset(statusType));
					}
					return _columnList;
				}

				return _columnList;
			}
		}

		/// <summary>
		/// A snapshot of the column oids taken on first read; later changes to the column list are
		/// not reflected.
		/// </summary>
		protected IEnumerable<Oid> ColumnOids {
			get
			{
				if (_columnOids == null)
				{
					_columnOids = ColumnList.Select(x => x.Oid).ToList();
				}

				return _columnOids;
			}
		}

		/// <summary>
		/// Selects the name, SelectedInSchemes and Team, which RenderTable reads to build the
		/// valid-scheme and valid-team maps. It also adds rollup state when available, sorts by the
		/// type's default order ascending, excludes Dead assets and keeps only statuses selected in
		/// schemes of the current scope context.
		/// </summary>
		protected virtual IQuery2 GetColumnListQuery(IAssetType targettype) {
			IQuery2 query = new Query2(targettype);
			query.Selection.Add(targettype.NameAttribute);
			query.Selection.Add(SelectedInSchemes);
			query.Selection.Add(Team);
			_rollupStateService.QueryStateIfAvailable(query);
			query.OrderBy = query.OrderBy.MajorSort(targettype.DefaultOrderByAttribute, Order.Ascending);
				query.Filter.Exclude(targettype.GetAttributeDefinition("AssetState"), AssetState.Dead);
				query.Filter.Include(targettype.GetAttributeDefinition("SelectedInSchemes.Scopes"), GetScopeContext());
			return query;
		}

		protected virtual OidCollection GetScopeContext()
		{
			return ContextManager.ScopeContext;
		}

		protected IAttributeDefinition SelectedInSchemes {
			get {
				return ColumnByAttributeDefinition.RelatedAssetType.GetAttributeDefinition("SelectedInSchemes");
			}
		}
		protected IAttributeDefinition GroupBySelectedInSchemes {
			get {
				return GroupByAttributeDefinition.RelatedAssetType.GetAttributeDefinition("SelectedInSchemes");
			}
		}
		protected IAttributeDefinition Team {
			get {
				return ColumnByAttributeDefinition.RelatedAssetType.GetAttributeDefinition("Team");
			}
		}
		protected IAttributeDefinition GroupByTeam {
			get {
				return GroupByAttributeDefinition.RelatedAssetType.GetAttributeDefinition("Team");
			}
		}

		/// <summary>
		/// Null by default. When a subclass returns a row with content, RenderTable inserts it
		/// before the header row.
		/// </summary>
		protected virtual GridRow AddWipLimitGroups {
			get { return null; }
		}

		protected virtual bool IsReportingCategories {
			get {
				return false;
			}
		}

		protected virtual string GetColumnName(Asset columnKey) {
			// Reporting-category status columns get a localized rollup-state label. A column
			// without an oid is "None". Any other column shows its name attribute HTML-encoded.
			if (IsReportingCategories && !columnKey.Oid.IsNull) {
				if (columnKey.AssetType == "StoryStatus".ToAssetType() || columnKey.AssetType == "EpicStatus".ToAssetType() ) {
					return _localizer.Resolve("RollupState'" + columnKey.GetAttributeValue("RollupState"));
				}
			}
			if (columnKey.Oid.IsNull) {
				return _localizer.Resolve("None");
			}
			IAttributeDefinition nameDef = columnKey.AssetType.NameAttribute;
			string nameString = (string)columnKey.GetAttributeValue(nameDef);
			return HttpUtility.HtmlEncode(nameString);
		}

		public int CardLimit {
			get {
				// Read on each access from the FeatureToggles resolved through the locator, not
				// from the injected _features.
				return Locator.Resolve<FeatureToggles>().BoardCardLimit;
			}
		}

		void RenderTable(V1Div div, BoardTable table) {
			// The scheme and team maps are built only in the normal mode and attached to the
			// gadget element as data values for client scripts.
			if (!IsReportingCategories) {
				var validSchemesByStatus = new Dictionary<string, IDictionary<string, bool>>();
				var validSchemesByGroupBy = new Dictionary<string, IDictionary<string, bool>>();
				var validTeamsByCard = new Dictionary<string, IDictionary<string, bool>>();

				foreach (Asset statusAsset in table.ColumnKeys.Where(statusAsset => !statusAsset.Oid.IsNull)) {
					// ToDictionary is used as a set keyed by oid token with true values; it throws
					// on a duplicate token.
					var validSchemes = statusAsset.GetAttributeValues(SelectedInSchemes).Cast<Oid>().ToDictionary(scheme => scheme.Token, scheme => true);
					validSchemesByStatus.Add(statusAsset.Oid.Token, validSchemes);
					var validTeams = statusAsset.GetAttributeValues(Team).Cast<Oid>().ToDictionary(team => team.Token, team => true);
					// Column tokens go into the same team dictionary as lane tokens, so a token
					// present in both would make Add throw an ArgumentException.
					validTeamsByCard.Add(statusAsset.Oid.Token, validTeams);
				}

				IAttributeDefinition selecteInSchemesGroupByAttrib;
				IAttribute teamsByCardGroupByAttrib;
				// Lane schemes are collected only when the group-by type defines
				// SelectedInSchemes. Lanes without an oid, or without that attribute loaded, are
				// skipped. A lane's teams are added only when its Team attribute is loaded.
				if (GroupByAttributeDefinition != null && 
					GroupByAttributeDefinition.RelatedAssetType.TryGetAttributeDefinition("SelectedInSchemes", out selecteInSchemesGroupByAttrib)) {
					foreach (Asset rowAsset in table.RowKeys.Where(rowKey => !rowKey.Oid.IsNull && rowKey.TryGetAttribute("SelectedInSchemes", out teamsByCardGroupByAttrib))) {
						var validSchemes = rowAsset.GetAttributeValues(GroupBySelectedInSchemes).Cast<Oid>().ToDictionary(scheme => scheme.Token, scheme => true);
						IAttribute card;
						if (rowAsset.TryGetAttribute("Team", out card)) {
							var validTeams= rowAsset.GetAttributeValues(GroupByTeam).Cast<Oid>().ToDictionary(team => team.Token, team => true);
							validTeamsByCard.Add(rowAsset.Oid.Token, validTeams);
						}

						validSchemesByGroupBy.Add(rowAsset.Oid.Token, validSchemes);
					}
				}

				ScriptSite.RegisterScript("$id(#).data('valid-schemes', #)", ID, validSchemesByStatus);
				ScriptSite.RegisterScript("$id(#).data('valid-groupby-schemes', #)", ID, validSchemesByGroupBy);
				ScriptSite.RegisterScript("$id(#).data('valid-teams', #)", ID, validTeamsByCard);
			}

			// Registered in both modes so the client always knows which mode is in use.
			ScriptSite.RegisterScript("V1Next.Gadgets.Boards.RegisterIsReportingCategories(#)", IsReportingCategories);

			GridTable gridTable = new GridTable("taskboard");
			if (IsReportingCategories) {
				gridTable.AddClass("reporting-categories");
			}
			// Column definitions are added in the same order as header cells: main card, one per
			// column key, then summary.
			GridColumnCollection gridColumns = new GridColumnCollection(); //build column defs
			gridTable.AddColumnGroup(gridColumns);
			if (AddWipLimitGroups != null && AddWipLimitGroups.HasContent) {
				gridTable.AddRowToDefaultBody(AddWipLimitGroups);
			}

			//add header row
			GridRow headerRow = gridTable.NewRowInDefaultBody("header");
			if (HasMainCard) {
				GridCell mainCardHeaderCell = headerRow.NewCell("header-cell main-card");
				mainCardHeaderCell.Attributes.Add("colid", MainCardToken);
				if(IsMainCardCollapsed)
				{
					mainCardHeaderCell.AddClass("collapsed");
				}
				V1Div mainCardContent = new V1Div("content");
				V1Div mainCardTitle = new V1Div("title");
				mainCardTitle.AddControl(_localizer.Resolve("TaskBoard'MainItem'Title"));
				mainCardContent.AddControl(mainCardTitle);
				var mainCardInputDiv = new V1Div("column-count-container");
				mainCardInputDiv.Attributes.Add("data-token", MainCardToken);
				mainCardContent.AddControl(mainCardInputDiv);
				RenderResizeColumnButtons(mainCardContent, MainCardToken);
				mainCardHeaderCell.AddControl(mainCardContent);
				
				// On the new board the width is empty, which yields width="" and a style of
				// "width: ;".
				var mainCardWidth = IsNewBoard ? string.Empty : GetColumnWidth(Oid.Null, table.ColumnKeys);
				var mainCardColumnDef = new ColumnGroupColumnDefinition("taskboard-col-alt")
				{
					Attributes = {
						{ "data-token", MainCardToken },
						{ "width", mainCardWidth },
						{ "style", "width: " + mainCardWidth + ";" }
					}
				};
				if(IsMainCardCollapsed)
				{
					mainCardColumnDef.AddClass("collapsed");
				}
				gridColumns.Add(mainCardColumnDef);
			}

			// Columns alternate classes by index: even indexes get taskboard-col and odd ones
			// taskboard-col-alt.
			for (int colIndex = 0; colIndex < table.ColumnKeys.Count; colIndex++) {
				var columnKey = table.ColumnKeys[colIndex];
				var isCollapsed = IsColumnCollapsed(columnKey.Oid);
				GridCell headerCell = headerRow.NewCell("header-cell");
				headerCell.Attributes.Add("colid", columnKey.Oid.Token);
				if(isCollapsed)
				{
					headerCell.AddClass("collapsed");
				}
				var content = new V1Div("content");
				V1Div titleDiv = new V1Div("title");
				titleDiv.AddControl(GetColumnName(columnKey));

				if (!columnKey.Oid.IsNull && !IsReportingCategories)
				{

					// Hover links are added only for StoryStatus and EpicStatus columns. The
					// data-token is the oid token with every colon removed.
					if (columnKey.Oid.AssetType.Token == "StoryStatus" || columnKey.Oid.AssetType.Token == "EpicStatus")
					{
						var hoverPath = _resolver.HoverPath(columnKey.Oid);
						titleDiv.Attributes.Add("data-hoverhref", hoverPath);

						titleDiv.Attributes.Add("data-token", columnKey.Oid.Token.Replace(":", ""));
						titleDiv.AddClass("asset-hover");
					}
				}

				CreateSumofCardsBy(titleDiv, columnKey.Oid.Token);
				content.AddControl(titleDiv);

				var inputDiv = new V1Div("column-count-container");
				inputDiv.Attributes.Add("data-token", columnKey.Oid.Token);
				content.AddControl(inputDiv);
				RenderResizeColumnButtons(content, columnKey.Oid.Token);

				// The rollup-state CSS class goes on the header cell before its content is added.
				RenderRollupStatus(headerCell, columnKey);
				headerCell.AddControl(content);

				var columnWidth = IsNewBoard ? string.Empty : GetColumnWidth(columnKey.Oid, table.ColumnKeys);
				var columnDef = new ColumnGroupColumnDefinition((colIndex % 2 == 0 ? "taskboard-col" : "taskboard-col-alt"))
				{
					Attributes = { 
						{ "data-token", columnKey.Oid.Token },
						{ "width", columnWidth },
						{ "style", "width: " + columnWidth + ";" }
					}
				};
				if (isCollapsed)
				{
					columnDef.AddClass("collapsed");
				}
				gridColumns.Add(columnDef);
			}

			if (HasRightSummary) {
				GridCell rightSummaryHeaderCell = headerRow.NewCell("header-cell summary");
				rightSummaryHeaderCell.Attributes.Add("colid", RightSummaryToken);
				if (IsRightSummaryCollapsed)
				{
					rightSummaryHeaderCell.AddClass("collapsed");
				}
				V1Div rightSummaryContent = new V1Div("content");
				V1Div rightSummaryTitle = new V1Div("title");
				rightSummaryTitle.AddControl(RightSummaryTitle);
				rightSummaryContent.AddControl(rightSummaryTitle);
				RenderResizeColumnButtons(rightSummaryContent, RightSummaryToken);
				rightSummaryHeaderCell.AddControl(rightSummaryContent);

				var rightSummatyWidth = IsNewBoard ? string.Empty : GetColumnWidth(Oid.Null, table.ColumnKeys);
				// The summary class is computed from the column count plus one; with 3 column
				// keys, 4 is even, so it gets taskboard-col.
				ColumnGroupColumnDefinition rightSummaryColumnDef = new ColumnGroupColumnDefinition(((table.ColumnKeys.Count + 1) % 2 == 0 ? "taskboard-col" : "taskboard-col-alt"))
				{
					Attributes = { 
						{ "data-token", RightSummaryToken },
						{ "width", rightSummatyWidth },
						{ "style", "width: " + rightSummatyWidth + ";" }
					}
				};
				if (IsRightSummaryCollapsed)
				{
					rightSummaryColumnDef.AddClass("collapsed");
				}
				gridColumns.Add(rightSummaryColumnDef);
			}

			// Subclass hook that runs after the header row and column definitions are built and
			// before any lane rows.
			InitializeBeforeTable();

			// Counts every card-bearing column, for example 4 status columns plus main card plus
			// summary gives 6. The total is passed to the lane-header hook.
			int totalCardColumns = table.ColumnKeys.Count;
			if (HasMainCard) {
				totalCardColumns++;
			}
			if (HasRightSummary) {
				totalCardColumns++;
			}

			foreach (Asset rowAsset in table.RowKeys) {
				//Let callers create header cells for rows.
				GridRow groupByHeader = AddGroupByRowTo(gridTable, rowAsset, totalCardColumns);
				var isRowCollapsed = IsRowCollapsed(rowAsset.Oid);
				RenderResizeRowButtons(groupByHeader, rowAsset, isRowCollapsed);

				//Add card rows for this lane
				GridRow assetRow = gridTable.NewRowInDefaultBody();
				assetRow.Attributes.Add("rowid", rowAsset.Oid.Token);
				if(groupByHeader != null && isRowCollapsed)
				{
					assetRow.AddClass("collapsed");
				}
				if (HasMainCard) {
					GridCell cardContainerCell = assetRow.NewCell("row-cell main-card story-card-container");
					cardContainerCell.Attributes.Add("colid", MainCardToken);
					cardContainerCell.AddEventHandler("onclick", "V1Next.Gadgets.BoardResizer.ExpandCollapsedColumn(#, #)", ID, MainCardToken);
					if (IsMainCardCollapsed)
					{
						cardContainerCell.AddClass("collapsed");
					}
					// The main-card cell renders the lane asset itself as a card, with an empty
					// sibling list.
					cardContainerCell.AddControl(CreateCard(rowAsset, new AssetList()));
				}

				//Add card cells for each column
				foreach (Asset columnKey in table.ColumnKeys) {
					// Every cell gets an onclick that expands a collapsed column, whether or not
					// it holds cards.
					GridCell cell = assetRow.NewCell("status row-cell");
					cell.Attributes.Add("colid", columnKey.Oid.Token);
					cell.AddEventHandler("onclick", "V1Next.Gadgets.BoardResizer.ExpandCollapsedColumn(#, #)", ID, columnKey.Oid.Token);
					var isCollapsed = IsColumnCollapsed(columnKey.Oid);
					if (isCollapsed)
					{
						cell.AddClass("collapsed");
					}

					V1Div wrapper = new V1Div("cards-wrapper");
					// Cells without cards still get an empty cards-wrapper.
					AssetList statusList = table[columnKey, rowAsset];
					if (statusList != null && statusList.Count > 0)
						CreateCards(wrapper, statusList);
					cell.AddControl(wrapper);
					// Cell add and double-click actions exist only in the normal mode.
					if (!IsReportingCategories) {
						AddCellActions(rowAsset, columnKey, cell);
					}
				}

				//add summary card
				if (HasRightSummary) {
					GridCell summaryCell = assetRow.NewCell("row-cell summary");
					summaryCell.Attributes.Add("colid", RightSummaryToken);
					summaryCell.AddEventHandler("onclick", "V1Next.Gadgets.BoardResizer.ExpandCollapsedColumn(#, #)", ID, RightSummaryToken);
					if(IsRightSummaryCollapsed)
					{
						summaryCell.AddClass("collapsed");
					}                
					summaryCell.AddControl(CreateRightSummaryCard(rowAsset));
				}

			}
			ScriptSite.Uses("V1.Html.Drag");

			gridTable.Attributes.Add("tabindex", "0");
			gridTable.Attributes.Add("onkeydown", "V1Next.Gadgets.MultiCardSelect.KeyDown(event, '" + ID + "')");
			gridTable.Attributes.Add("onclick", "V1Next.Gadgets.MultiCardSelect.OnBoardClick(event, '" + ID + "','" + GadgetType + "')"); 
			gridTable.Attributes.Add("ondragstart", "V1.Html.Drag.Start(event, this, true, '" + ID + "')");
			// The drag-and-drop behaviour is wired as attribute strings naming client functions;
			// only the table element carries them.
			gridTable.Attributes.Add("dragsource", "V1.Gadgets.TaskBoard.DragSource(bottomelement,this)");
			gridTable.Attributes.Add("dragtarget", "V1.Gadgets.TaskBoard.DragTarget(drag,bottomelement,this,pagex,pagey)");
			gridTable.Attributes.Add("dragsourceimgsrc", "V1.Gadgets.TaskBoard.GetDragIcon(drag)");
			gridTable.Attributes.Add("ondragmarktarget", "V1.Gadgets.TaskBoard.DragMarkTarget(marking, drag)");
			gridTable.Attributes.Add("ondragdrop", "V1.Gadgets.TaskBoard.DragDrop(this,drag)");

			// Tells the client which attribute a drop between columns changes; the lane attribute
			// is added only when a group-by definition exists.
			gridTable.Attributes.Add("_v1_groupdefinition", ColumnByAttributeDefinition.Token);
			if (GroupByAttributeDefinition != null) {
				gridTable.Attributes.Add("_v1_lanedefinition", GroupByAttributeDefinition.Token);
			}

			DoOtherStuffWithDragAndDrop(gridTable);

			var boardTableWrapper = new V1Div("board-table-wrapper");
			boardTableWrapper.Add(gridTable);
			div.AddControl(boardTableWrapper);
		}

		/// <summary>
		/// Shown instead of the table when the card count exceeds CardLimit.
		/// </summary>
		public IRenderable ApplyFiltersCallToAction(int assetCount) {
			V1Div container = new V1Div("warning-container");
			
			V1Div message = new V1Div();
			// The count is embedded in the localization key, so 650 cards resolves
			// "Warning'BigBoard'NumberOfItems'650". This message is added after the call-to-action
			// text.
			message.Add(_localizer.Resolve(string.Format("Warning'BigBoard'NumberOfItems'{0}", assetCount)));
			container.AddControl( _localizer.Resolve("Warning'BigBoard'CallToAction"));
			container.Attributes.Add("data-trackingid", "board-apply-more-filters-cta");

			V1Button bypassButton = new V1Button("button flat-button btn-apply important-btn");
			bypassButton.Add(_localizer.Resolve("Warning'BigBoard'Proceed"));

			V1Button cancel = new V1Button("button flat-button btn-apply standard-btn");
			cancel.Add(_localizer.Resolve("Warning'BigBoard'Cancel"));
			// Cancel starts disabled. The bypass handler receives the cancel button's ID along
			// with its own.
			cancel.Attributes.Add("disabled", null);
			bypassButton.AddEventHandler("onclick", "V1.Gadgets.BypassWarningRefresh(event, #, #, #)", ID, cancel.ID, bypassButton.ID);
			cancel.AddEventHandler("onclick", "V1.Gadgets.AbortRefresh(event, #, #, #)", ID, true, cancel.ID);
			
			container.Add(message);
			container.AddControl(bypassButton);
			container.AddControl(cancel);
			
			return container;
		}

		protected virtual GridRow AddGroupByRowTo(GridTable gridTable, Asset rowAsset, int count) {
			return null;
		}

		void RenderRollupStatus(GridCell cell, Asset columnKey) {
			cell.AddClass(_rollupStateService.GetValueCssClass(columnKey));
			if (IsReportingCategories){
				cell.AddClass("reporting-category");
			}
		}

		protected virtual void DoOtherStuffWithDragAndDrop(GridTable table) {}

		protected virtual void InitializeBeforeTable() { }
		protected virtual string RightSummaryTitle {
			get {
				return null;
			}
		}
		protected IControlManager ControlManager { get { return _controlManager; } }
		protected virtual string CreateRightSummaryCard(Asset story) { 
			return null;
		}
		protected virtual void CreateSumofCardsBy(V1Div addTo, string dataToken) { }

		protected UIColumnResult GetEmptyRenderer() {
			return new UIColumnResult {Title = "", Renderable = new V1Container()};
		}

		/// <summary>
		/// Packs one card's view data under fixed keys: the card, its blocking-issue indicator, a
		/// small type icon, a read-only title control and the board name.
		/// </summary>
		protected ViewDataDictionary CreateCardViewData(CardAsset cardAsset) {
			var viewData = new ViewDataDictionary();
			viewData.Add("cardAsset", cardAsset);
			viewData.Add("BlockingIssues", Locator.Resolve<IBlockingIssuesIndicator>().CreateFor(cardAsset));
			viewData.Add("Icon", IconBuilder.CreateControl(cardAsset.Type, IconBuilder.IconType.Small, cardAsset.Name));
			viewData.Add("Title", _controlManager.GetRenderableControl(cardAsset.Title, ControlInfo.RenderMode.ReadOnly, null, null));
			viewData.Add("boardName", BoardName);
			return viewData;
		}

		protected UIColumnResult GetColumnRenderer(string columnName, Asset asset)
		{
			// Blank names and names unknown to the column manager both yield an empty result
			// instead of an error.
			if (!columnName.HasValue()) {
				return UIColumnResult.Empty();
			}
			
			var column = _columnManager.GetColumn(columnName);
			if (column == null) {
				return UIColumnResult.Empty();
			}

			return new UIColumnResult()
					   .FromManagerColumn(column)
					   .WithAsset(asset)
					   .OnGadget(this)
					   .Render();
		}
		
		/// <summary>
		/// For each of the four configured custom columns that is non-blank and known, every term
		/// for the query's asset type adds its selection plus its needed attributes and may further
		/// modify the query.
		/// </summary>
		protected void AddSelectionsForCustomColumns(IQuery2 query, ICustomColumnConfiguration customColumnConfiguration)
		{
			string[] columns = new[]
					{ customColumnConfiguration.GetLeftSideColumnName(),
						customColumnConfiguration.GetRightSideColumnName(),
						customColumnConfiguration.GetTabColumnName(),
						customColumnConfiguration.GetCardHeaderColumnName()};

			foreach (string columnName in columns)
			{
				if (!columnName.IsBlank())
				{
						var column = _columnManager.GetColumn(columnName);
						if (column != null)
						{
							foreach (ColumnTerm columnTerm in column.GetAllTermsForAssetType(query.AssetType))
							{
								var neededAttributes = columnTerm.GetNeededAttributes(ControlManager);
								var selection = columnTerm.Selection;
								query.Selection.Add(selection.Concat(neededAttributes));
								columnTerm.ModifyQuery(query);
							}
						}
				}
			}
		}

		protected virtual void AddCellActions(Asset rowAsset, Asset columnAsset, GridCell assetRowCell) {
			V1Div cellAdd = new V1Div("cell-add");
			V1Svg image = new V1Svg(new IconModel("add"));
			cellAdd.AddControl(image);
			cellAdd.Attributes.Add("gadgetId", ID);
			// SingleOrDefault throws if the column has more than one attribute named Team. The
			// value is cast to Oid, so a non-Oid value throws. An absent or null team falls back
			// to the Oid.Null token.
			var teamidAttribute = columnAsset.Attributes.SingleOrDefault(attr => attr.Definition.Name == "Team");
			string columnTeamId = (teamidAttribute != null && (Oid)teamidAttribute.Value != Oid.Null) ? teamidAttribute.Value.ToString() : Oid.Null.Token;
			cellAdd.Attributes.Add("teamid", columnTeamId);
			cellAdd.Attributes.Add("colid", columnAsset.Oid.Token);
			string rowId = (rowAsset != null) ? rowAsset.Oid.Token : Oid.Null.Token;
			cellAdd.Attributes.Add("rowid", rowId);
			cellAdd.Attributes.Add("onmousedown", "V1Next.Gadgets.Boards.CellAdd(this)");
			cellAdd.Attributes.Add("newcardurl", NewCardUrl);
			
			assetRowCell.Add(cellAdd);

			assetRowCell.Attributes.Add("onmouseover", "V1Next.Gadgets.Boards.ShowCellAdd(this)");
			assetRowCell.Attributes.Add("onmousedown", "V1Next.Gadgets.Boards.ShowCellAdd(this)");
			assetRowCell.Attributes.Add("onmouseout", "V1Next.Gadgets.Boards.HideCellAdd(this)");
			// Double-click passes the gadget ID, team id, column token, lane token and the event
			// to the client.
			assetRowCell.Attributes.Add("ondblclick", string.Format(
				"V1Next.Gadgets.Boards.DoubleClick('" + ID + "', '" + columnTeamId + "', '" + columnAsset.Oid.Token + "', '" + rowId + "', event)"));
		}

		/// <summary>
		/// Polling needs the feature flag and a positive interval. An empty room list allows every
		/// room; otherwise the current room must be listed. For example, enabled with interval 30
		/// and rooms [A] is true only in room A.
		/// </summary>
		private bool IsPollingEnabled()
		{
			var allowedTeamRooms = AppSettings.PollingEnabledTeamRoomOids;
			var roomPollingInterval = AppSettings.RoomPollingInterval;
			var isRoomPollingEnabled = AppSettings.IsRoomPollingEnabled;

			var hasNoConfiguredTeamRooms = allowedTeamRooms.Count == 0;
			var isCurrentRoomConfigured = allowedTeamRooms.Any(oid => oid == ContextManager.RoomContext);

			return isRoomPollingEnabled && roomPollingInterval > 0 && (hasNoConfiguredTeamRooms || isCurrentRoomConfigured);
		}

		/// <summary>
		/// The notifier starts hidden, with its expand button hidden. The bulk-update link is
		/// included only when SupportsBulkUpdate is true.
		/// </summary>
		private void CreateCardSelectionNotifier(V1Div wrapperDiv) {
			V1Div notifier = new V1Div("card-selection-notifier");
			notifier.Attributes.Add("style", "display:none");
			V1Div header = new V1Div("header");
			V1Div title = new V1Div("title");
			V1Svg checkedSvg = new V1Svg(new IconModel("checked"));
			V1Div content = new V1Div("text");
			V1Span cardCount = new V1Span("card-count");
			content.AddControl(cardCount);
			content.AddControl(_localizer.Resolve("MultiCardSelection'Notifier'Title"));
			title.AddControl(checkedSvg);
			title.AddControl(content);
			V1Div actions = new V1Div("actions");
			V1Span collapseButton = new V1Span("collapse-button");
			V1Svg collapse = new V1Svg(new IconModel("minus", _localizer.Resolve("MultiCardSelection'Notifier'Collapse'Tooltip")));
			collapseButton.AddControl(collapse);
			collapseButton.Attributes.Add("onclick", "V1Next.Gadgets.MultiCardSelect.ToggleCollapseNotifier('" + ID + "', true)");
			V1Span expandButton = new V1Span("expand-button");
			V1Svg expander = new V1Svg(new IconModel("expander", _localizer.Resolve("MultiCardSelection'Notifier'Expand'Tooltip")));
			expandButton.AddControl(expander);
			expandButton.Attributes.Add("style", "display:none");
			expandButton.Attributes.Add("onclick", "V1Next.Gadgets.MultiCardSelect.ToggleCollapseNotifier('" + ID + "', false)");
			V1Span closeButton = new V1Span("close-button");
			V1Svg close = new V1Svg(new IconModel("close", _localizer.Resolve("MultiCardSelection'Notifier'Close'Tooltip")));
			closeButton.AddControl(close);
			closeButton.Attributes.Add("onclick", "V1Next.Gadgets.MultiCardSelect.ClearSelectedCards('" + ID + "')");
			
			actions.AddControl(collapseButton);
			actions.AddControl(expandButton);
			actions.AddControl(closeButton);
			
			header.AddControl(title);
			header.AddControl(actions);

			V1Div contentBody = new V1Div("content");
			V1Span contentText = new V1Span("content-text");
			contentText.AddControl(_localizer.Resolve("MultiCardSelection'Notifier'Content"));
			contentBody.AddControl(contentText);

			if (SupportsBulkUpdate) contentBody.AddControl(CreateBulkUpdateLink());

			notifier.AddControl(header);
			notifier.AddControl(contentBody);
			
			wrapperDiv.AddControl(notifier);
		}

		protected virtual bool SupportsBulkUpdate
		{
			get { return false; }
		}

		private V1Element CreateBulkUpdateLink()
		{
			string assetType = "PrimaryWorkitem";
			// The bulk-update dialog targets Epic only when BoardName is "EpicBoard"; every other
			// board uses PrimaryWorkitem.
			if(BoardName == "EpicBoard"){
				assetType = "Epic";
			}

			string bulkUpdateUrl = _resolver.MvcAction("MultiFieldUpdateDialog", "MultiFieldUpdate", new { assetType });
			V1Element bulkUpdateLink = new V1Element(System.Web.UI.HtmlTextWriterTag.A, "bulk-update-link");
			bulkUpdateLink.Attributes.Add("href", "javascript:void(0)");
			bulkUpdateLink.AddControl(_localizer.Resolve("Link'MultiFieldUpdate"));
			bulkUpdateLink.Attributes.Add("onclick", "V1Next.Gadgets.MultiCardSelect.OpenBulkUpdate('" + ID + "','" + bulkUpdateUrl + "')");
			return bulkUpdateLink;
		}

		/// <summary>
		/// Runs only on the new board. Collapsed ids start from the stored column token, and the
		/// pseudo tokens are appended with "|", so a collapsed main card adds "|MainCardToken".
		/// </summary>
		private void RegisterBoardResizer()
		{
			if(!IsNewBoard)
			{
				return;
			}

			var collapsedColumnIds = CollapsedColumns.Token;
			if(IsMainCardCollapsed)
			{
				collapsedColumnIds += "|" + MainCardToken;
			}
			if(IsRightSummaryCollapsed)
			{
				collapsedColumnIds += "|" + RightSummaryToken;
			}
			// The filter URL carries the PanelId parameter. The client receives it together with
			// both resolver paths.
			var filterUrl = _resolver.MvcAction("Set", "Filter", new { PanelId = Parameters["PanelId"] });
			var settings = new Dictionary<string, string>
			{
				{ "collapsedColumnIds", collapsedColumnIds },
				{ "collapsedRowIds", CollapsedRows.Token },
				{ "filterUrl", filterUrl },
				{ "collapsedColumnsResolverPath", CollapsedColumnsResolverPath },
				{ "collapsedRowsResolverPath", CollapsedRowsResolverPath}
			};
			ScriptSite.RegisterScript("V1Next.Gadgets.BoardResizer.Register(#,#)", ID, settings);
		}

		private void RenderResizeRowButtons(GridRow groupByHeader, Asset rowAsset, bool isRowCollapsed)
		{
			// Needs both the new board and a lane header row from the subclass.
			if(!IsNewBoard || groupByHeader == null){
				return;
			}

			V1Span collapseButton = new V1Span("collapseButton");
			V1Svg downChevronSvg = new V1Svg(new IconModel("chevron", Global.Loc.Resolve("Tooltip'CollapseRow"), "down-chevron"));
			collapseButton.AddControl(downChevronSvg);
			V1Span expandButton = new V1Span("expandButton");
			V1Svg rightChevronSvg = new V1Svg(new IconModel("chevron", Global.Loc.Resolve("Tooltip'ExpandRow"), "right-chevron"));
			expandButton.AddControl(rightChevronSvg);
			groupByHeader.AddEventHandler("onclick", "V1Next.Gadgets.BoardResizer.ToggleCollapseRow(#, #)", ID, rowAsset.Oid.Token);

			var headerCell = groupByHeader.Cells.FirstOrDefault();
			if(headerCell != null)
			{
				// Both buttons are prepended, so the expand button, prepended last, ends up before
				// the collapse button. The click handler is on the whole header row.
				headerCell.PrependControl(collapseButton);
				headerCell.PrependControl(expandButton);
			}

			if(isRowCollapsed)
			{
				groupByHeader.AddClass("collapsed");
			}
		}

		/// <summary>
		/// Both buttons call the same toggle for the given column token.
		/// </summary>
		private void RenderResizeColumnButtons(V1Div cellContent, string columnOidToken)
		{
			if(!IsNewBoard){
				return;
			}

			V1Span collapseButton = new V1Span("iconButton standAlone collapseButton");
			collapseButton.AddEventHandler("onclick", "V1Next.Gadgets.BoardResizer.ToggleCollapseColumn(#, #)", ID, columnOidToken);
			var leftChevronSvg = new V1Svg(new IconModel("chevron", Global.Loc.Resolve("Tooltip'CollapseColumn"), "left-chevron"));
			collapseButton.Add(leftChevronSvg);
			cellContent.AddControl(collapseButton);

			V1Span expandButton = new V1Span("iconButton standAlone expandButton");
			expandButton.AddEventHandler("onclick", "V1Next.Gadgets.BoardResizer.ToggleCollapseColumn(#, #)", ID, columnOidToken);
			var rightChevronSvg = new V1Svg(new IconModel("chevron", Global.Loc.Resolve("Tooltip'ExpandColumn")));
			expandButton.Add(rightChevronSvg);
			cellContent.AddControl(expandButton);

		}

		/// <summary>
		/// Empty unless the new board is on and the resolver has a stored value. It is loaded once,
		/// then reused by every IsColumnCollapsed call.
		/// </summary>
		private OidCollection CollapsedColumns
		{
			get
			{
				if(_collapsedColumns == null)
				{
					_collapsedColumns = new OidCollection();

					if(IsNewBoard)
					{
						var tokens = _filterMeta.GetResolver(CollapsedColumnsResolverPath).LoadValue();
						if(tokens != null)
						{
							_collapsedColumns = new OidCollection(tokens, Locator.Resolve<IMetaModel>());
						}
					}
				}
				return _collapsedColumns;
			}
		}

		/// <summary>
		/// Reads the stored collapsed-columns value and checks it for MainCardToken. It is not
		/// gated by IsNewBoard, so stored state also adds collapsed classes on the old board.
		/// </summary>
		private bool IsMainCardCollapsed
		{
			get
			{
				if(!_isMainCardCollapsed.HasValue)
				{
					_isMainCardCollapsed = _filterMeta.GetResolver(CollapsedColumnsResolverPath).LoadValue()?.Contains(MainCardToken) ?? false;
				}
				return _isMainCardCollapsed.Value;
			}
		}

		/// <summary>
		/// Same lookup as IsMainCardCollapsed, but checks for RightSummaryToken.
		/// </summary>
		private bool IsRightSummaryCollapsed
		{
			get
			{
				if(!_isRightSummaryCollapsed.HasValue)
				{
					_isRightSummaryCollapsed = _filterMeta.GetResolver(CollapsedColumnsResolverPath).LoadValue()?.Contains(RightSummaryToken) ?? false;
				}
				return _isRightSummaryCollapsed.Value;
			}
		}

		/// <summary>
		/// Loaded the same way as CollapsedColumns, from the rows resolver path.
		/// </summary>
		private OidCollection CollapsedRows
		{
			get
			{
				if(_collapsedRows == null)
				{
					_collapsedRows = new OidCollection();
					 if(IsNewBoard)
					 {
						 var tokens = _filterMeta.GetResolver(CollapsedRowsResolverPath).LoadValue();
						 if(tokens != null)
						 {
							 _collapsedRows = new OidCollection(tokens, Locator.Resolve<IMetaModel>());
						 }
					 }
				}
				return _collapsedRows;
			}
		}

		/// <summary>
		/// A linear scan, called once per header cell and once per body cell.
		/// </summary>
		private bool IsColumnCollapsed(Oid columnId)
		{
			return CollapsedColumns.Any(collapsedColumnId => collapsedColumnId == columnId);
		}

		private bool IsRowCollapsed(Oid rowId)
		{
			return CollapsedRows.Any(collapsedRowId => collapsedRowId == rowId);
		}
	}
}
