/*
 * Base for task and test boards: it renders story cards with their task or test children in
 * columns, plus a summary, legend, pager and title-bar actions. ExecuteQuery builds one paged
 * query: story-level selections go on the main query and child-item selections on its subquery. If
 * the requested page lies past the end, it steps back to the last page, and it tallies cards per
 * column when card counts are on. The card-creation members then split assets into story cards and
 * secondary task/test cards. Reading InternalTopLevelElement later pushes the highlight filter,
 * counts and pager to the client script. The counts come from _cardCount and the pager from the
 * paging fields, both set during the query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.Util;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Predicates;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.TaskBoard;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Visibility;
using BoardType = ElviRa.Web.Gadgets.Boards.BoardType;

namespace ElviRa.Web.Gadgets {
	[Settings(typeof(TaskTestBoardSettings))]
	public abstract class TaskTestBoardGadgetBase : BoardGadgetBase {
		private readonly ICustomColumnConfiguration _columnConfig;
		private readonly IStoryBoardColorService _storyBoardColorService;
		private readonly IBasicBoardService _basicBoardService;
		private readonly BoardColorService _boardColorService;
		private readonly IUrlHelper _urlResolver;
		private readonly IAssetIconService _assetIconService;
		private readonly ElviRa.Web.Config.FeatureToggles _features;
		/// <summary>
		/// Page offset and size last applied by ApplyPagingToQuery; the pager and the page-clamping
		/// loop in ExecuteQuery read them back.
		/// </summary>
		private int _pageStart;
		private int _pageSize;
		/// <summary>
		/// Card tallies keyed by MainCardToken (number of story rows on the page) and by each
		/// child's column oid string (children in that column); filled only in ExecuteQuery.
		/// </summary>
		protected readonly IDictionary<string, int> _cardCount;
		protected readonly IFilterMeta _filterMeta;
		/// <summary>
		/// Filled on first read of SecondaryPalette and reused for the rest of the gadget's life.
		/// </summary>
		private BoardColorPalette _secondaryPalette;
		/// <summary>
		/// Subclass hooks: the secondary type labels the cell add button, the column-by name picks
		/// which attribute sorts children into columns, summary names feed the right summary, the
		/// owner name becomes the item CSS-tag selection, and IsTrackingEnabled flags secondary
		/// cards.
		/// </summary>
		protected abstract IAssetType SecondaryWorkitemType { get; }
		protected abstract string ColumnByAttributeDefinitionName { get; }
		protected abstract IEnumerable<string> SummaryColumnNames { get; }
		protected abstract string OwnerAttributeName { get; }
		protected abstract bool IsTrackingEnabled(Asset asset);

		protected TaskTestBoardGadgetBase(IDataRetriever services, ILocalizer localizer, ICustomColumnConfiguration columnConfig, IStoryBoardColorService storyBoardColorService, IColumnManager columnManager, ElviRa.Web.ControlManager.IControlManager controlManager, IBasicBoardService basicBoardService, BoardColorService boardColorService, IUrlHelper urlResolver, IFilterMeta filterMeta, IRollupStateService rollupStateService, IUrlResolver resolver, IConfigFilterService configFilterService, IAssetIconService assetIconService, ElviRa.Web.Config.FeatureToggles features)
			: base(services, localizer, columnManager, controlManager, filterMeta, rollupStateService, resolver, configFilterService, features) {
			_assetIconService = assetIconService;
			_columnConfig = columnConfig;
			_storyBoardColorService = storyBoardColorService;
			_basicBoardService = basicBoardService;
			_boardColorService = boardColorService;
			_filterMeta = filterMeta;
			_urlResolver = urlResolver;
			_features = features;
			_cardCount = new Dictionary<string, int>();
		}

		/// <summary>
		/// Hides the base Settings with a typed view; the cast throws InvalidCastException if the
		/// base settings object is not an ITaskTestBoardSettings.
		/// </summary>
		protected new ITaskTestBoardSettings Settings {
			get { return (ITaskTestBoardSettings)base.Settings; }
		}

		protected override IRenderable CreatePagerControl() {
			return new Pager(Result.TotalAvailable, _pageStart, _pageSize, ScriptSite);
		}

		/// <summary>
		/// Reading this property registers client scripts before the base element is returned. The
		/// counts and pager depend on state set in ExecuteQuery, so the query must have run first.
		/// </summary>
		internal override IRenderable InternalTopLevelElement {
			get {
				UpdateHighlightFilterLookup();
				RegisterFilteredWorkitemCounts();
				RegisterCardCounts();
				AddPagerControl();
				return base.InternalTopLevelElement;
			}
		}

		private void RegisterFilteredWorkitemCounts() {
			// Sends an empty map when card counts are disabled, so the client receives an object
			// either way.
			ScriptSite.RegisterScript("V1.Gadgets.TaskBoard.RegisterFilteredWorkitemCounts(#)", _basicBoardService.IsCardCountEnabled ? _cardCount : new Dictionary<string, int>());
		}

		private void RegisterCardCounts() {
			ScriptSite.RegisterScript("V1.Gadgets.TaskBoard.RegisterCardCounts(#,#)", _basicBoardService.IsCardCountEnabled, ID);
		}

		/// <summary>
		/// Builds a title from the localized setting and a refresh button, adds a full-screen
		/// button only inside a room context, then the pager slot, filters, legend and an action
		/// menu.
		/// </summary>
		internal override void ModifyTitleBar(TitleBar titlebar) {
			var description = Global.Loc.Resolve("Tooltip'Refresh");
			var refreshAction = new V1Span("iconButton standAlone");
			refreshAction.Attributes.Add("title", description);
			refreshAction.Attributes.Add("onclick", "V1.Gadgets.Refresh(event)");
			var icon = new V1Svg(new IconModel("refresh", description, "reload"));
			refreshAction.Add(icon);

			var title = new V1Span {
				_localizer.Resolve(Settings.Title)
			};
			var container = new V1Span();
			container.Add(title);
			container.Add(refreshAction);
			titlebar.Title = container;
			if (!ContextManager.RoomContext.IsNull) {
				container.Add(AddFullScreenModeButton(titlebar.ID));
			}

			EnsureApplicatorsExists();

			titlebar.AddAfterTitle(new V1Div("pager-container"));
			AddFilterPanel(titlebar);
			AddLegend(titlebar);


			var actionMenu = new FluffyActionMenu(ScriptSite) {
				MenuButtonType = Controls.ButtonClass.ButtonType.iconButton
			};
			actionMenu.AddAction(new RefreshGadgetAction(ID, _localizer));

			// The Customize popup is offered only under the named license; whether it opens as
			// selected follows the member's customize permission.
			if (LicensingSettings.IsLicensed(new LicenseQuery(LicenseDimension.Named, "TaskBoardCustomize"))) {
				var selected = _basicBoardService.CanMemberCustomizeBoard;
				actionMenu.AddAction(new MVCPagePopupAction("Customize",
					"BasicBoard",
					new Dictionary<string, object> { { "BoardType", _basicBoardService.BoardType } },
					_localizer.Resolve("Customize'Storyboard"),
					selected,
					false,
					_localizer.Resolve(string.Format("{0}'Customize'Header", _basicBoardService.BoardType)),
					true,
					"preferences",
					true,
					true,
					""));
			}
			titlebar.AddRight(actionMenu);
		}

		/// <summary>
		/// Renders the legend from the secondary palette through a Razor partial. ListType is empty
		/// when no color-by relation is set, and the customize link is enabled only when both the
		/// license and the member permission allow it.
		/// </summary>
		private void AddLegend(TitleBar titlebar) {
			var colorByRelation = _basicBoardService.ColorByRelation;

			var userCanCustomize = LicensingSettings.IsLicensed(new LicenseQuery(LicenseDimension.Named, "TaskBoardCustomize")) && _basicBoardService.CanMemberCustomizeBoard;

			var viewModel = new LegendViewModel() {
				CustomizerLink = _urlResolver.Action("Customize", "BasicBoard", new { BoardType = _basicBoardService.BoardType }),
				UserCanCustomize = userCanCustomize,
				LegendColors = new List<LegendColor>() {
					new LegendColor() {
					ListType = colorByRelation == null ? "" : Helper.ColumnName(colorByRelation),
					Colors = SecondaryPalette.ColorList
							}
				}
			};
			string html = RazorUtility.GetRazorViewAsString(viewModel, "~/Views/Shared/_board_legend.cshtml");
			titlebar.AddRight(html);
		}

		private string CustomizerProfilePath {
			get { return Settings.ProfilePath + "/Customizer"; }
		}

		private void AddPagerControl() {
			// With no results an empty div is sent in place of the pager, so the client still gets
			// markup to insert.
			ScriptSite.RegisterScript("V1.Gadgets.TaskBoard.RenderBoardPagerControl(#,#)", ID, Result.TotalAvailable > 0 ? CreatePagerControl().RenderToString() : new V1Div().RenderToString());
		}

		/// <summary>
		/// Derives paging from the "Page" parameter (default 0) and the PageSize setting. The
		/// default is 25 when the setting is null or fails int.Parse. Example: page 2 with size 25
		/// gives start 50. It also asks for the total count, which the clamping loop in
		/// ExecuteQuery needs.
		/// </summary>
		private void ApplyPagingToQuery(IQuery2 q) {
			var page = 0;
			if (Parameters["Page"] != null) {
				page = (int)Parameters["Page"];
			}
			var pageSize = 25;
			try {
				if (Settings.PageSize != null) {
					pageSize = int.Parse(Settings.PageSize);
				}
			}
			catch (Exception) {
				// Default to 25 items per page
			}
			_pageStart = page * pageSize;
			_pageSize = pageSize;
			q.Paging.Start = page * pageSize;
			q.Paging.Size = pageSize;
			q.NeedTotal = true;
		}

		/// <summary>
		/// The main query fetches the board's top-level assets with main, summary, color,
		/// blocking-count, scope and custom-column selections. Its subquery fetches the child items
		/// with their item columns, the column-by attribute and an order attribute. Retrieval
		/// flattens definitions and includes display-bys.
		/// </summary>
		protected override IQueryResult ExecuteQuery() {
			var q = QuerySettingsBuilder.BuildQuery(Settings.Query, Settings.Query.ColumnSelectionToken);
			ApplyPagingToQuery(q);
			q.Selection = AttributeSelection.Merge(q.Selection, GetColumnSelection(MainColumns));
			q.Selection = AttributeSelection.Merge(q.Selection, GetColumnSelection(SummaryColumns));

			_storyBoardColorService.AddColorByFieldTo(q);

			IAttributeDefinition closedStoriesCountAttribute = q.AssetType.GetAttributeDefinition(BlockingIssuesIndicator.BlockingIssuesAssetStateClosedCountAttributeName);
			q.Selection.Add(closedStoriesCountAttribute);
			q.Selection.Add(q.AssetType.ScopeRelation);

			AddSelectionsForCustomColumns(q, _columnConfig);

			// Child items come from the subquery, so their selections and board color field are
			// added there rather than on the main query.
			var itemAssetType = q.SubQuery.AssetType;

			q.SubQuery.Selection = AttributeSelection.Merge(q.SubQuery.Selection,
				ItemSelection(itemAssetType),
				new AttributeSelection {
					ColumnByAttributeDefinition,
					OrderDefinition
				});

			_boardColorService.AddColorByFieldTo(q.SubQuery);
			var result = Global.ServicesFrontEnd.Retrieve(q, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys);

			// Moves to the last page when the requested one starts past the end. Example: 30
			// results, size 25, page 3 gives start 75 ≥ 30, so page becomes (30-1)/25 = 1, start
			// 25, and the query is rerun. With zero results the loop is skipped.
			while(result.TotalAvailable > 0 && _pageStart >= result.TotalAvailable) {
				Parameters["Page"] = (result.TotalAvailable - 1) / _pageSize;
				ApplyPagingToQuery(q);
				result = Global.ServicesFrontEnd.Retrieve(q, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys);
			}

			// Counts only the current page. The main token gets the number of top-level assets,
			// and each child adds one under its column oid; e.g. two children in column X and one
			// in Y give X=2, Y=1.
			if (_basicBoardService.IsCardCountEnabled) {
				_cardCount.Add(MainCardToken, result.Assets.Count);
				foreach (var parent in result.Assets) {
					foreach (var child in parent.Children) {
						var columnOid = child.GetAttributeValue(ColumnByAttributeDefinition).ToString();

						if (_cardCount.ContainsKey(columnOid)) {
							_cardCount[columnOid] = _cardCount[columnOid] + 1;
						} else {
							_cardCount[columnOid] = 1;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Resolves each column against the concrete asset type of the query. Columns with no term
		/// for that type are skipped, and the rest are merged with the attributes their controls
		/// need.
		/// </summary>
		private AttributeSelection GetColumnSelection(IEnumerable<IColumnManagerColumn> columns) {
			var assetType = new AssetTypeSelection(Settings.Query.AssetTypeToken, Global.MetaModel).Concrete;
			var fullSelection = new AttributeSelection();

			foreach (IColumnManagerColumn column in columns) {
				var columnTerm = column[assetType];
				if (columnTerm != null) {
					fullSelection = AttributeSelection.Merge(
						fullSelection,
						columnTerm.Selection,
						columnTerm.GetNeededAttributes(Global.ControlManager));
				}
			}
			return fullSelection;
		}

		/// <summary>
		/// Merges each item column's selection for the child asset type, then adds the scheme,
		/// owner-based CSS-tag and scope attributes that the secondary cards use.
		/// </summary>
		private AttributeSelection ItemSelection(IAssetType assetType) {
			var selection = new AttributeSelection();

			foreach (var column in ItemColumns) {
				var columnTerm = column[assetType];
				selection = AttributeSelection.Merge(selection, columnTerm[assetType]);
				selection = AttributeSelection.Merge(selection, columnTerm.GetNeededAttributes(Global.ControlManager));
			}

			selection.Add(ItemSchemeAttributeDefinition);
			selection.Add(ItemCssTagAttributeDefinition);
			selection.Add(assetType.ScopeRelation);
			return selection;
		}

		/// <summary>
		/// Orders children by the default order attribute of the asset type that owns the column-by
		/// attribute.
		/// </summary>
		private IAttributeDefinition OrderDefinition {
			get { return ColumnByAttributeDefinition.AssetType.DefaultOrderByAttribute; }
		}

		protected override bool HasMainCard {
			get { return true; }
		}

		protected override bool HasRightSummary {
			get { return true; }
		}

		protected override string RightSummaryTitle {
			get { return _localizer.Resolve("Title'SummaryList'Summary"); }
		}

		protected override IAttributeDefinition ColumnByAttributeDefinition {
			get { return Global.MetaModel.GetAttributeDefinition(ColumnByAttributeDefinitionName); }
		}

		protected override IAttributeDefinition GroupByAttributeDefinition {
			get { return null; }
		}

		private IEnumerable<IColumnManagerColumn> SummaryColumns {
			get { return SummaryColumnNames.Select(columnName => Global.ColumnManager.GetColumn(columnName)); }
		}

		private IEnumerable<string> MainColumnNames {
			get { return new[] { "Icon", "Title", "Owner", "Status" }; }
		}

		private IEnumerable<IColumnManagerColumn> MainColumns {
			get { return MainColumnNames.Select(columnName => Global.ColumnManager.GetColumn(columnName)); }
		}

		private IEnumerable<string> ItemColumnNames {
			get { return new[] { "Title", "ToDo3", "Owner" }; }
		}

		private IEnumerable<IColumnManagerColumn> ItemColumns {
			get { return ItemColumnNames.Select(columnName => Global.ColumnManager.GetColumn(columnName)); }
		}

		private IAttributeDefinition ItemSchemeAttributeDefinition {
			get { return Global.MetaModel.GetAttributeDefinition("Workitem.Scope.Scheme"); }
		}

		private IAttributeDefinition ItemCssTagAttributeDefinition {
			get { return Global.MetaModel.GetAttributeDefinition(OwnerAttributeName); }
		}

		/// <summary>
		/// Top-level stories render through the story card view; Task and Test assets render as
		/// secondary cards in the task board card view.
		/// </summary>
		protected override void CreateCards(V1Div cardsWrapper, AssetList list) {
			foreach (Asset item in list) {
				object card = IsPrimaryWorkItem(item) ? CreateCard(item, list) : CreateSecondaryCard(item, list);
				cardsWrapper.AddControl(card);
			}
		}

		/// <summary>
		/// Only summary columns that pass IsValidColumn for this asset become progress-bar fields.
		/// </summary>
		protected override string CreateRightSummaryCard(Asset item) {
			var cardSummary = new CardSummary();
			cardSummary.AddSummaryItems(ConvertToViewModel(item, SummaryColumns));
			var viewData = CreateSummaryCardViewData(cardSummary);
			return RazorUtility.GetRazorViewAsString(viewData, "~/Views/TaskBoard/summary.cshtml");
		}
		
		/// <summary>
		/// The secondary card color comes from the secondary palette, not the story color service,
		/// and it carries a tracking flag from the subclass.
		/// </summary>
		private string CreateSecondaryCard(Asset item, AssetList siblings) {
			var cardAsset = new CardAsset(item, null) {
				Color = SecondaryPalette.ColorByInfoFor(item).CssClass,				
				IsTrackingEnabled = IsTrackingEnabled(item),
				CardHeader = GetColumnRenderer("ID", item)
			};

		    System.Web.Mvc.ViewDataDictionary viewData = CreateSecondaryCardViewData(cardAsset, siblings);
		    return RazorUtility.GetRazorViewAsString(viewData, "~/Views/TaskBoard/card.cshtml");
		}

		private System.Web.Mvc.ViewDataDictionary CreateSummaryCardViewData(CardSummary cardSummary) {
			var viewData = new System.Web.Mvc.ViewDataDictionary();
			viewData.Add("cardSummary", cardSummary);
			viewData.Add("boardName", BoardName);
			return viewData;
		}

		/// <summary>
		/// Lazy iterator: cell contents are computed only when the sequence is enumerated. Labels
		/// are the localized short headings.
		/// </summary>
		private static IEnumerable<ProgressBarFieldViewModel> ConvertToViewModel(Asset asset, IEnumerable<IColumnManagerColumn> summaryColumns) {
			foreach (var column in summaryColumns) {
				ColumnTerm columnTerm;
				if (IsValidColumn(column, out columnTerm, asset)) {
					var cellArguments = new CellArguments(asset);
					var cellContents = columnTerm.GetCellContents(cellArguments);

					yield return new ProgressBarFieldViewModel
					{
						Label = Global.Loc.Resolve(column.ShortHeading),
						Value = cellContents
					};
				}
			}
		}

		/// <summary>
		/// Title, owners and to-do are rendered read-only, with the sibling list passed as context.
		/// </summary>
		private System.Web.Mvc.ViewDataDictionary CreateSecondaryCardViewData(CardAsset cardAsset, AssetList siblings) {
			var viewData = new System.Web.Mvc.ViewDataDictionary();
			viewData.Add("cardAsset", cardAsset);
			viewData.Add("Title", ControlManager.GetRenderableControl(cardAsset.Title, ElviRa.Web.ControlManager.ControlInfo.RenderMode.ReadOnly, null, siblings));
			viewData.Add("Owners", ControlManager.GetRenderableControl(cardAsset.Owners, ElviRa.Web.ControlManager.ControlInfo.RenderMode.ReadOnly, null, siblings));
			viewData.Add("ToDo", ControlManager.GetRenderableControl(cardAsset.ToDo, ElviRa.Web.ControlManager.ControlInfo.RenderMode.ReadOnly, null, siblings));
			viewData.Add("boardName", BoardName);
			viewData.Add("IsMultiCardSelectEnabled", _features.IsMultiCardSelectEnabled);
			viewData.Add("IsAssetIDEnabled", _basicBoardService.IsAssetIDEnabled);
			return viewData;
		}

		/// <summary>
		/// Color and tooltip come from the story color service. The left, right and tab slots use
		/// the column names from the custom column configuration.
		/// </summary>
		protected override object CreateCard(Asset item, AssetList siblings) {
			ColorByInfo colorByInfo = _storyBoardColorService.ColorByInfoFor(item);

			var cardAsset = new CardAsset(item, null) {
				Color = colorByInfo.CssClass,
				ToolTip = colorByInfo.ToolTip,
				Left = GetColumnRenderer(_columnConfig.GetLeftSideColumnName(), item),
				Right = GetColumnRenderer(_columnConfig.GetRightSideColumnName(), item),
				Tab = GetColumnRenderer(_columnConfig.GetTabColumnName(), item),
				CardHeader = GetColumnRenderer("ID", item)
			};
			var viewData = CreateCardViewData(cardAsset);
			return RazorUtility.GetRazorViewAsString(viewData, "~/Views/StoryBoard/card.cshtml");
		}

		/// <summary>
		/// Uses the width saved for this column's oid token, falling back to "100px" when none is
		/// stored or it is empty.
		/// </summary>
		protected override string GetColumnWidth(Oid oid, IList<Asset> relatedColumns) {
			var width = Settings.Widths[oid.Token];
			if (!string.IsNullOrEmpty(width)) {
				return width;
			}
			return "100px";
		}

		private BoardColorPalette SecondaryPalette {
			get { return _secondaryPalette ?? (_secondaryPalette = _boardColorService.GetPaletteFor(_basicBoardService.ColorByRelation)); }
		}

		/// <summary>
		/// Anything that is not a Task or Test counts as primary, so any other top-level type gets
		/// a story card.
		/// </summary>
		private bool IsPrimaryWorkItem(Asset item) {
			return item.AssetType != Helper.ToAssetType("Task") &&
				item.AssetType != Helper.ToAssetType("Test");
		}

		/// <summary>
		/// Returns false with ctb null when the column is hidden for this asset. Otherwise ctb is
		/// the term for the asset's type, and the result is true only when that term exists and is
		/// itself visible.
		/// </summary>
		protected static bool IsValidColumn(IColumnManagerColumn column, out ColumnTerm ctb, Asset asset) {
			ctb = null;
			var ambit = new AssetAmbit(asset);
			if (!column.IsVisible(ambit)) {
				return false;
			}
			ctb = column[asset.AssetType];
			return ctb != null && ctb.IsVisible(ambit);
		}

		/// <summary>
		/// Builds the add button for a cell. It carries the gadget, team, column and row ids and
		/// the new-card URL for the client CellAdd handler, and sets drag-and-drop handlers on the
		/// cell.
		/// </summary>
		protected override void AddCellActions(Asset rowAsset, Asset columnAsset, GridCell assetRowCell) {
			string workItemText = _localizer.Resolve("Taskboard'Add'" + SecondaryWorkitemType.Token);

			var assetRowActions = new V1Element(HtmlTextWriterTag.Button, "cell-add");
			assetRowActions.Attributes.Add("type", "button");
			assetRowActions.Attributes.Add("title", workItemText);

			V1ControlRenderer iconDisplay = _assetIconService.GetAssetIcon(SecondaryWorkitemType.Token, null, null, workItemText);
			assetRowActions.AddControl(iconDisplay);
			assetRowActions.Attributes.Add("gadgetId", ID);
			IAttribute teamAttribute = columnAsset.Attributes.SingleOrDefault(attr => attr.Definition.Name == "Team");
			// Falls back to the null oid token when the column has no Team attribute or its value
			// is the null oid.
			string teamId = teamAttribute != null && (Oid)teamAttribute.Value != Oid.Null ? teamAttribute.Value.ToString() : Oid.Null.Token;
			assetRowActions.Attributes.Add("teamid", teamId);
			assetRowActions.Attributes.Add("colid", columnAsset.Oid.Token);
			string rowId = rowAsset != null ? rowAsset.Oid.Token : Oid.Null.Token;
			assetRowActions.Attributes.Add("rowid", rowId);
			// The button disables itself before calling CellAdd, so further clicks do nothing
			// while the add is in progress.
			assetRowActions.Attributes.Add("onclick", "this.disabled=true;V1Next.Gadgets.Boards.CellAdd(this)");
			assetRowActions.Attributes.Add("newcardurl", NewCardUrl);

			// New boards wrap the button in a hover container with an add icon. Older boards put
			// it straight in the cell and toggle it from the cell's own mouse events.
			if (IsNewBoard) {
				// show add asset button
				var container = new V1Div("asset-actions");
				var icon = new V1Svg(new IconModel("add"));
				container.Add(icon);
				container.Add(assetRowActions);
				assetRowCell.Add(container);
				container.Attributes.Add("onmouseover", "V1Next.Gadgets.Boards.ShowAssetActions(this)");
				container.Attributes.Add("onmousedown", "V1Next.Gadgets.Boards.ShowAssetActions(this)");
				container.Attributes.Add("onmouseout", "V1Next.Gadgets.Boards.HideAssetActions(this)");
			} else {
				assetRowCell.Add(assetRowActions);
				assetRowCell.Attributes.Add("onmouseover", "V1Next.Gadgets.Boards.ShowCellAdd(this)");
				assetRowCell.Attributes.Add("onmousedown", "V1Next.Gadgets.Boards.ShowCellAdd(this)");
				assetRowCell.Attributes.Add("onmouseout", "V1Next.Gadgets.Boards.HideCellAdd(this)");
			}
			assetRowCell.Attributes.Add("data-trackingid", "task-test-column-dropzone");
			assetRowCell.Attributes.Add("ondragenter", "V1.Html.Drag.Enter(event, this, 'V1.Gadgets.TaskBoard.DragTarget(drag,bottomelement,this,pagex,pagey)', 'V1.Gadgets.TaskBoard.DragMarkTarget(marking, drag)')");
			assetRowCell.Attributes.Add("ondragover", "V1.Html.Drag.Over(event, this, 'V1.Gadgets.TaskBoard.DragTarget(drag,bottomelement,this,pagex,pagey)', 'V1.Gadgets.TaskBoard.DragMarkTarget(marking, drag)')");
			assetRowCell.Attributes.Add("ondragleave", "V1.Html.Drag.Leave(event, this)");
			assetRowCell.Attributes.Add("ondragend", "V1.Html.Drag.End(event, 'V1.Gadgets.TaskBoard.DragMarkTarget(marking, drag)')");
			assetRowCell.Attributes.Add("ondrop", "V1.Html.Drag.Drop(event, 'V1.Gadgets.TaskBoard.DragDrop(this,drag)', 'V1.Gadgets.TaskBoard.DragMarkTarget(marking, drag)')");
		}

		/// <summary>
		/// Swim-lane header rows exist only on new boards; otherwise null is returned. The header
		/// spans count columns and shows the HTML-encoded Number.
		/// </summary>
		protected override GridRow AddGroupByRowTo(GridTable gridTable, Asset rowAsset, int count) {
			if (!IsNewBoard) {
				return null;
			}

			var numberValue = rowAsset.GetAttributeValue("Number");

			GridRow row = gridTable.NewRowInDefaultBody("group-by-header");
			GridCell cell = new GridCell();
			cell.Attributes.Add("colspan", count.ToString());
			var container = new V1Div("swim-lane-title");
			container.AddControl(HttpUtility.HtmlEncode(numberValue));
			string url = _resolver.HoverPath(rowAsset.Oid);
			container.Attributes.Add("data-hoverhref", url);
			// Colons are stripped from the token, so "A:1" becomes "A1".
			container.Attributes.Add("data-token", rowAsset.Oid.Token.Replace(":",""));
			container.AddClass("asset-hover");
			cell.AddControl(container);
			row.AddCell(cell);

			return row;
		}

		/// <summary>
		/// The filter path depends on context: the team-room path inside a room, otherwise the
		/// standup dashboard path, both ending in the board's HighlightOwner filter.
		/// </summary>
		protected void UpdateHighlightFilterLookup() {
			var roomPath = ContextManager.RoomContext.IsNull ? "Planning/IterationCommon/StandupDashboard/" + BoardName + "/Filter/HighlightOwner" : "TeamRoom/" + BoardName + "/Filter/HighlightOwner";
			var highlightResolver = _filterMeta.GetResolver(roomPath);
			string values = highlightResolver.LoadValue();
			ScriptSite.RegisterScript("V1Next.Common.Filters.UpdateHighlightFilterLookup(#,#)", ID, values);
		}
	}
}
