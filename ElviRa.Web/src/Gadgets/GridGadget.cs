/*
 * Renders a configurable asset grid as a tree of HTML controls. It reads request parameters and
 * settings, runs paged queries through the front-end services, and builds a header row, data rows,
 * nested child rows and an actions column. TopLevelElement is the entry point:
 * GetRowDataAndNewRowSettings picks one query path, CreateGridTable turns the saved and unsaved
 * results into a table, and CreateGadgetWrapper adds the title bar, filter, pager and footer.
 * InternalConfigure must run first, because it moves one-shot request parameters into fields that
 * row building reads. Lazily cached properties hold columns, rank information and pending updates
 * for the gadget's lifetime.
 */
namespace ElviRa.Web.Gadgets
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Linq;
	using System.Web;
	using Controls;
	using DomainServices;
	using EventTracing;
	using Filters;
	using Models;
	using Newtonsoft.Json;
	using Predicates;
	using Predicate = ElviRa.Web.Predicates.Predicate;
	using Processors;
	using Settings;
	using UIMeta;
	using AssetList = ElviRa.AssetList;
	using AttributeType = ElviRa.AttributeType;
	using Utility.Extensions;
	using Visibility;
	using V1Controls = Controls;

	[Settings(typeof(GridSettings))]
	public class GridGadget : GridGadgetCommon
	{
		/// <summary>
		/// Maps each concrete asset type of a query to the child-count attribute that
		/// AppendChildCount selected for it. HasChildrenAssets uses this map to decide from a
		/// retrieved count whether a row needs an expander. A later call for the same type
		/// overwrites the earlier entry.
		/// </summary>
		private readonly IDictionary<IAssetType, IAttributeDefinition> _childCountDefMap = new Dictionary<IAssetType, IAttributeDefinition>();
		/// <summary>
		/// Holds, for each rendered row, its first non-rank content cell and that row's expander
		/// link, which is null for rows without children. ApplyTreeCells only prepends these after
		/// every row exists, because IsTreeGrid can turn true partway through row creation.
		/// </summary>
		private readonly List<TreeCell> _treecells = new List<TreeCell>();
		/// <summary>
		/// Handlers added through AddBeforeRowHandler run right after each GridRow is created and
		/// before any cell is added to it.
		/// </summary>
		private readonly IList<Action<Asset, V1Controls.GridRow>> _beforeRowEvents = new List<Action<Asset, V1Controls.GridRow>>();
		/// <summary>
		/// Handlers added through AddAfterRowHandler run once the row's action cell has been
		/// appended, so they see the finished row.
		/// </summary>
		private readonly IList<Action<Asset, V1Controls.GridRow>> _afterRowEvents = new List<Action<Asset, V1Controls.GridRow>>();

		/// <summary>
		/// Page size used by ApplyPagingToQuery when Settings.PageSize is empty.
		/// </summary>
		public static int DefaultPageSize
		{
			get { return 25; }
		}

		/// <summary>
		/// Upper bound on the size of a root page: a PageSize setting of 500 still yields pages of
		/// 200 rows, because ApplyPagingToQuery takes the minimum.
		/// </summary>
		public static int MaxPageSize
		{
			get { return 200; }
		}

		private Oid _myOid;
		private Oid _rootoid;
		private AssetTypeSelection _columnassettpes;
		private IList<IColumnManagerColumn> _columns;
		private ColumnSelection _columnselection;
		private bool _treegrid;
		private Boolean? _sortable;
		private Oid _contextoid;
		private Boolean? _rankedType;
		private Boolean? _rankedTypesScoped;
		/// <summary>
		/// Records separately that RankOrder has been computed, because null is a valid cached
		/// result for _rankorder and cannot mark "not yet computed".
		/// </summary>
		private bool _rankorderknown;
		private OrderBase.OrderTerm _rankorder;
		private AssetTypeSelection _dragabletypes;
		private GridGadgetRequest _gridGadgetRequest;
		/// <summary>
		/// Set only in InternalConfigure, from the ExpandAll parameter or setting, and read by the
		/// query choice, row creation and IsRowExpanded.
		/// </summary>
		private bool _expandall;
		/// <summary>
		/// Token of a single row to show expanded. InternalConfigure takes it from the ExpandRow
		/// parameter and removes the parameter.
		/// </summary>
		private string _expandrow;
		private Oid _contextOidForAdd;
		private IList<VisibleColumn> _visibleColumns;
		private IMenuExtender _menuExtender;
		private ColumnSelection _licensedterms;
	    private PendingUpdatesController _pendingUpdatesController;
	    /// <summary>
	    /// Oid tokens whose rows get the "colorbloom" class. It is null until InternalConfigure
	    /// assigns it, and RankToTop adds the ranked asset's token to it.
	    /// </summary>
	    private ICollection<string> _colorBloom;

		public GridGadget()
		{
		}

		public IEffectiveAssetStateService EasService { get; set; }

		/// <summary>
		/// Built once from the layout's asset types. Each column is resolved against this selection
		/// to get its term, and the editability checks use it to look at rich-text attributes.
		/// </summary>
		private AssetTypeSelection ColumnAssetTypes
		{
			get
			{
				if (_columnassettpes == null)
				{
					_columnassettpes = new AssetTypeSelection(Settings.NewLayout.AssetTypes, Global.MetaModel);
				}
				return _columnassettpes;
			}
		}

		/// <summary>
		/// Created once from the layout's column list. Its order fixes the index that
		/// ColumnSelection, VisibleColumn.Index and the header and row cells all share.
		/// </summary>
		private IList<IColumnManagerColumn> Columns
		{
			get
			{
				if (_columns == null)
				{
					_columns = Global.ColumnManager.CreateColumnList(Settings.NewLayout.Columns.Value);
				}
				return _columns;
			}
		}

		/// <summary>
		/// Builds one term per entry of Columns in the same order, so an index found in Columns (by
		/// IndexOf in InternalConfigure, or in GetVisibleColumns) also addresses the matching term
		/// here.
		/// </summary>
		protected ColumnSelection ColumnSelection
		{
			get
			{
				if (_columnselection == null)
				{
					_columnselection = new ColumnSelection();
					for (int Index = 0; Index < Columns.Count; Index++)
					{
						_columnselection.Add(Columns[Index][ColumnAssetTypes]);
					}
				}
				return _columnselection;
			}
		}

		/// <summary>
		/// A missing or empty IsSortable setting means the grid is sortable. Any other value goes
		/// through Boolean.Parse, which accepts "true" or "false" in any letter case and throws for
		/// anything else. The result is cached.
		/// </summary>
		private bool IsSortable
		{
			get
			{
				if (!_sortable.HasValue)
				{
					_sortable = string.IsNullOrEmpty(Settings.IsSortable) || Boolean.Parse(Settings.IsSortable);
				}
				return _sortable.Value;
			}
		}
		/// <summary>
		/// Hook for subclasses to reorder one level's assets before PostFilter. The parent is null
		/// for top-level rows, and the level is the nesting depth starting at QueryLevel.
		/// </summary>
		protected virtual IEnumerable<Asset> CustomSort(Asset parent, IEnumerable<Asset> list, int level)
		{
			return list;
		}

		public virtual string Title
		{
			get { return Settings.Title; }
		}

		/// <summary>
		/// Runs the full query again each time it is read, using the current MyOid, RootOid and
		/// QueryLevel. It counts the assets on the returned page, not TotalAvailable.
		/// </summary>
		public int RowCount
		{
			get
			{
				QueryResult result = ExecuteQuery(Settings.Query,
												  MyOid, RootOid,
												  QueryLevel);
				return result.Assets.Count;
			}
		}

		protected virtual bool DefaultExpandState
		{
			get { return true; }
		}

		/// <summary>
		/// True when the request says so or once any row built so far had children, since CreateRow
		/// sets _treegrid. Its value therefore depends on when it is read; CreateGridTable reads it
		/// only after all rows exist.
		/// </summary>
		private bool IsTreeGrid
		{
			get
			{
				bool f = false;
				object value = Parameters["IsTreeGrid"];
				if (value != null)
				{
					f = (bool)value;
				}
				return f || _treegrid;
			}
		}

		/// <summary>
		/// Tries the ContextOid parameter first. If that gives a null oid and the settings name a
		/// context, the setting is resolved and the resolved token is written back into Parameters.
		/// The result is cached for the gadget's lifetime.
		/// </summary>
		private Oid ContextOid
		{
			get
			{
				if (_contextoid == null)
				{
					_contextoid = Helper.ToOid(Parameters["ContextOid"]);
					if (_contextoid.IsNull && !string.IsNullOrEmpty(Settings.ContextOid))
					{
						_contextoid = Helper.ResolveContextOid(Settings.ContextOid);
						Parameters["ContextOid"] = _contextoid.Token;
					}
				}
				return _contextoid;
			}
		}

		/// <summary>
		/// A missing Oid parameter yields Oid.Null. CreateChildRows overwrites _myOid with each
		/// expanded asset and never restores it, so after child rows are built this returns the
		/// last asset that was expanded.
		/// </summary>
		protected Oid MyOid
		{
			get
			{
				if (_myOid != null)
				{
					return _myOid;
				}
				string value = (string)Parameters["Oid"];
				_myOid = (value == null ? Oid.Null : Oid.FromToken(value, Global.MetaModel));
				return _myOid;
			}
		}

		/// <summary>
		/// A missing RootID parameter yields Oid.Null. CreateChildRows replaces _rootoid with a
		/// top-level asset while its children are queried and then restores the saved value.
		/// </summary>
		protected Oid RootOid
		{
			get
			{
				if (_rootoid != null)
				{
					return _rootoid;
				}
				string value = (string)Parameters["RootID"];
				_rootoid = (value == null ? Oid.Null : Oid.FromToken(value, Global.MetaModel));
				return _rootoid;
			}
		}

		/// <summary>
		/// Nesting depth requested by the client, or 0 when the parameter is absent.
		/// LevelIsSpecified tells an explicit 0 apart from no value.
		/// </summary>
		protected int QueryLevel
		{
			get
			{
				object value = Parameters["Level"];
				return value == null ? 0 : (int)value;
			}
		}

		/// <summary>
		/// When true, TopLevelElement returns the bare table without wrapper, filter or pager, and
		/// IsRowExpanded ignores MinimumDisplayLevel.
		/// </summary>
		private bool LevelIsSpecified
		{
			get
			{
				return Parameters["Level"] != null;
			}
		}

		/// <summary>
		/// Walks the query tiers from the top. Each FindSettingsForLevel(settings, 1) call steps to
		/// the first sub-query and reports it as matched. A recursive tier is returned unmatched,
		/// and a tier with no sub-queries gives null; either one ends the loop after that tier has
		/// been checked. The result is true if any visited tier's asset type defines Order, and it
		/// is cached.
		/// </summary>
		protected bool AreRankableTypesVisible
		{
			get
			{
				if (!_rankedType.HasValue)
				{
					_rankedType = false;
					bool matched = true;
					for (IQuerySettings settings = Settings.Query;
						 matched && settings != null;
						 settings = FindSettingsForLevel(settings, 1, out matched))
					{
						IAssetType tgt = QuerySettingsBuilder.QueryAssetType(settings, Global.MetaModel);
						IAttributeDefinition AttrDef;
						if (tgt.TryGetAttributeDefinition("Order", out AttrDef))
						{
							_rankedType = true;
							break;
						}
					}
				}
				return _rankedType.Value;
			}
		}

		/// <summary>
		/// Uses the same tier walk as AreRankableTypesVisible but looks for a Scope attribute. When
		/// it is true, CreateMultiActionRow adds the top-of-scope and bottom-of-scope rank entries.
		/// </summary>
		protected bool AreAnyRankableTypesScoped
		{
			get
			{
				if (!_rankedTypesScoped.HasValue)
				{
					_rankedTypesScoped = false;
					bool matched = true;
					for (IQuerySettings settings = Settings.Query;
						 matched && settings != null;
						 settings = FindSettingsForLevel(settings, 1, out matched))
					{
						IAssetType tgt = QuerySettingsBuilder.QueryAssetType(settings, Global.MetaModel);
						IAttributeDefinition AttributeDef;
						if (tgt.TryGetAttributeDefinition("Scope", out AttributeDef))
						{
							_rankedTypesScoped = true;
							break;
						}
					}
				}
				return _rankedTypesScoped.Value;
			}
		}

		/// <summary>
		/// Stored as a string in settings and read through Helper.ToBool, with false as the
		/// default. When true, CreateGadgetWrapper preselects the AssetContext row.
		/// </summary>
		public bool SelectAssetContext
		{
			get
			{
				return Helper.ToBool(Settings.SelectAssetContext, false);
			}
			set
			{
				Settings.SelectAssetContext = value.ToString();
			}
		}

		public override OrderBase.OrderTerm RankOrder
		{
			get
			{
				if (!_rankorderknown)
				{
					_rankorderknown = true;
					bool matched = true;
					// Only the first OrderBy term of each tier is considered. The first
					// rank term found becomes the rank order. The _rankorderknown flag
					// caches the result, including a null result, for the life of the gadget.
					for (IQuerySettings settings = Settings.Query;
						 matched && settings != null;
						 settings = FindSettingsForLevel(settings, 1, out matched))
					{
						try
						{
							// Parses the tier's sort token against the meta model. Only the first
							// term is examined, and it counts as the rank order only when its
							// attribute type is Rank.
							OrderBy orderby = OrderBy.FromToken(settings.OrderByToken,
																Global.MetaModel);
							// An empty OrderBy on a tier ends the search, so rank terms on lower
							// tiers are not considered.
							if (orderby.Count == 0)
							{
								break;
							}

							if (orderby[0].AttributeDefinition.AttributeType == AttributeType.Rank)
							{
								_rankorder = orderby[0];
								break;
							}
						}
						catch (MetaException)
						{
							// An unparsable sort token is cleared on the settings object itself,
							// which also affects every later query built from these settings, and
							// the rank order stays null.
							settings.OrderByToken = null;
							break;
						}
					}
				}
				return _rankorder;
			}
		}

		/// <summary>
		/// Drives IsDraggable and whether the Rank submenu is enabled.
		/// </summary>
		protected bool IsRankEnabled { get { return RankOrder != null; } }

		/// <summary>
		/// Asset types whose rows may be dragged, parsed once from settings. When it has any
		/// entries, both the header row and each data row get an extra grip cell first.
		/// </summary>
		protected AssetTypeSelection DragableTypes
		{
			get
			{
				if (_dragabletypes == null)
				{
					_dragabletypes = new AssetTypeSelection(Settings.DragableTypes,
															Global.MetaModel);
				}
				return _dragabletypes;
			}
		}

		/// <summary>
		/// Lazily wraps the current Parameters. All request flags such as AddRowOnly, RankToTop,
		/// RowOnly and ToggleEdit are read through this one instance.
		/// </summary>
		protected GridGadgetRequest GridGadgetRequest
		{
			get { return _gridGadgetRequest ?? (_gridGadgetRequest = new GridGadgetRequest(Parameters)); }
		}

		protected override V1Controls.ICompositeRenderable TopLevelElement
		{
			get
			{
				Gadget filter = null;
				QueryResult rowdata = null;
				V1Controls.GridTable grid = null;
				bool hasresults = false;
				try
				{
					// The filter gadget is built only for full renders. Partial renders that
					// refresh a row or fetch children skip it, and the wrapper then gets a null
					// filter.
					if (HasFilter && !GridGadgetRequest.IsPartialRender)
					{
						var filterparms = new GadgetParameters();
						filterparms["FromGrid"] = true;
						filterparms["FilterMetaContext"] = Global.FilterMeta.Context;
						filterparms["GadgetId"] = ID;
						filter = CreateFilter(filterparms);
					}
					QueryResult newrows;
					IList<GridGadgetRequest.NewRowSetting> newrowsettings;
					GetRowDataAndNewRowSettings(out rowdata,
												out newrows,
												out newrowsettings);
					// Unsaved new rows count as results, so a grid with only an inline-add row is
					// not marked "noresults".
					hasresults = newrows.Assets.Count > 0 || rowdata.Assets.Count > 0;
					grid = CreateGridTable(rowdata,
										   newrows,
										   newrowsettings);
				}
				catch (Exception ex)
				{
					if (grid == null)
					{
						grid = new V1Controls.GridTable();
						grid.Attributes.Add("cellspacing", "0");
						grid.Attributes.Add("cellpadding", "0");
						grid.Attributes.Add("width", "100%");
						grid.DefaultBody.AddClass("main");
					}
					V1Controls.GridCell cell = grid.NewRowInDefaultBody().NewCell();
					cell.AddControl(GetExceptionRenderer(ex));
				}
				// Requests that name a level, such as fetching the children of an expanded row,
				// get only the table, which the client merges into the existing grid.
				if (LevelIsSpecified)
				{
					return grid;
				}

				// Paging comes from the executed root query, with Total set from TotalAvailable so
				// that CreatePager can size the pager. When the query failed, a fresh Paging is
				// passed instead.
				var paging = new Paging();
				if (rowdata != null)
				{
					paging = rowdata.Query.Paging;
					paging.Total = rowdata.TotalAvailable;
				}
				return CreateGadgetWrapper(grid, hasresults, filter, paging);
			}
		}

		/// <summary>
		/// Subclasses may replace the filter gadget. The default creates a FilterGadget sharing
		/// this gadget's settings.
		/// </summary>
		protected virtual Gadget CreateFilter(GadgetParameters parms)
		{
			return Create(typeof(FilterGadget),
						  Settings,
						  parms);
		}

		protected virtual V1Controls.ButtonClass.ButtonType ActionsButtonType
		{
			get { return V1Controls.ButtonClass.ButtonType.gridrow; }
		}

		/// <summary>
		/// Picks exactly one query path; the checks run in order and the first match returns. Every
		/// path except expand-all and the default page returns an empty unsaved result built on the
		/// saved query's asset type. Only those two paths add new rows listed in the request.
		/// </summary>
		protected virtual void GetRowDataAndNewRowSettings(out QueryResult savedRows,
														   out QueryResult unSavedRows,
														   out IList<GridGadgetRequest.NewRowSetting> newRowSettings)
		{
			newRowSettings = GridGadgetRequest.NewRowSettings;
			if (GridGadgetRequest.AddRowOnly)
			{
				// Add-row-only: one unsaved asset of the requested type and no saved rows.
				// newRowSettings is replaced by an empty list, so CreateRow generates a fresh key
				// for the row instead of reusing a requested one.
				unSavedRows = GetFakeQueryResultForNewAsset();
				newRowSettings = new List<GridGadgetRequest.NewRowSetting>();
				savedRows = new QueryResult(new Query2(unSavedRows.Query.AssetType), new AssetList(), 0);
				return;
			}
			// The rank is saved before the re-query so the returned row reflects the new order.
			// Only a single row at the start of the current page comes back.
			if (GridGadgetRequest.RankToTop)
			{
				RankToTop(Settings.Query, MyOid);
				savedRows = ExecuteQueryForFirstRowOnPage(Settings.Query);
				unSavedRows = new QueryResult(new Query2(savedRows.Query.AssetType), new AssetList(), 0);
				return;
			}
			if (GridGadgetRequest.RankUpOne)
			{
				RankUpOne(Settings.Query, MyOid);
				savedRows = ExecuteQueryForFirstRowOnPage(Settings.Query);
				unSavedRows = new QueryResult(new Query2(savedRows.Query.AssetType), new AssetList(), 0);
				return;
			}
			// A single-row refresh needs a real oid; with Oid.Null the request falls through to
			// the later branches.
			if (GridGadgetRequest.RowOnly && MyOid != Oid.Null)
			{
				savedRows = ExecuteQueryForSingleRow(Settings.Query,
													 MyOid,
													 RootOid,
													 QueryLevel);
				unSavedRows = new QueryResult(new Query2(savedRows.Query.AssetType), new AssetList(), 0);
				return;
			}
			if (ExpandAll)
			{
				savedRows = ExecuteQueryForExpandAll(Settings.Query);
				unSavedRows = GetFakeQueryResultForMultipleNewAssets(newRowSettings);
				return;
			}
			// Fetching the children of one row queries the requested level under MyOid and
			// RootOid, without root paging, because the level is nonzero.
			if (GridGadgetRequest.IsExpandingRow)
			{
				savedRows = ExecuteQuery(Settings.Query,
										 MyOid,
										 RootOid,
										 QueryLevel);
				unSavedRows = new QueryResult(new Query2(savedRows.Query.AssetType), new AssetList(), 0);
				return;
			}

			// Default path: the root level is always queried at level 0 with paging, regardless of
			// any Level parameter, plus one unsaved row for each requested new-row setting.
			savedRows = ExecuteQuery(Settings.Query, MyOid, RootOid, 0);
			unSavedRows = GetFakeQueryResultForMultipleNewAssets(newRowSettings);
		}

		/// <summary>
		/// Reads the rank of the asset at index page*pageSize-1, the last row of the previous page,
		/// and saves MyOid just ahead of it. With page 2 and 25 rows per page, that is the asset at
		/// index 49, so MyOid takes its place as the previous page's last row.
		/// </summary>
		private void RankUpOne(IQuerySettings querySettings, Oid myOid)
		{
            ServiceLocator.Locator.Resolve<RankEventSource>().RankedUpByOneEvent("button", 1f);
			bool isAscending;
			Rank prevRank = RetrieveLastRankOnPreviousPage(querySettings, out isAscending);
			SaveRankBefore(myOid, prevRank, isAscending);
		}

		private Rank RetrieveLastRankOnPreviousPage(IQuerySettings querySettings, out bool isAscending)
		{
			QueryResult queryresult = ExecuteQueryForPreviousAsset(querySettings, out isAscending);
			return (Rank)queryresult.Assets[0].GetAttributeValue("Order");
		}

		/// <summary>
		/// Uses the base Order definition when the subtype's attribute has a base, so the top-asset
		/// query built on rankAttribDef.AssetType spans the base type rather than only the subtype.
		/// </summary>
		private void RankToTop(IQuerySettings querySettings, Oid myOid)
		{
            ServiceLocator.Locator.Resolve<RankEventSource>().RankedToTopEvent("button", 1f);
			IAttributeDefinition rankAttribDef = myOid.AssetType.GetAttributeDefinition("Order");

			if (rankAttribDef.Base != null)
			{
				rankAttribDef = rankAttribDef.Base;
			}
			bool isAscending;
			SaveRankBefore(myOid,
						   RetrieveFirstRank(querySettings, rankAttribDef,
											 out isAscending),
						   isAscending);
		    // Remembers the ranked asset so that its re-rendered row gets the colorbloom class.
		    // _colorBloom must already have been assigned by InternalConfigure.
		    _colorBloom.Add(myOid.Token);
		}

		private Rank RetrieveFirstRank(IQuerySettings querySettings, IAttributeDefinition orderAttribDef,
									   out bool isAscending)
		{
			QueryResult queryresult = ExecuteQueryForTopAsset(querySettings,
															  orderAttribDef,
															  out isAscending);
			Asset asset = queryresult.Assets[0];
			return (Rank)asset.GetAttributeValue(orderAttribDef);
		}

		/// <summary>
		/// Unlike the other paged queries, this one asks for the very first row overall (start 0,
		/// size 1), not the first row of the current page. The direction comes from the first sort
		/// term, so the settings must produce at least one OrderBy term.
		/// </summary>
		private QueryResult ExecuteQueryForTopAsset(IQuerySettings querySettings, IAttributeDefinition orderAttribDef,
													out bool isAscending)
		{
			IQuery2 query = new Query2(orderAttribDef.AssetType);
			QuerySettingsBuilder.ConfigureQuery(querySettings,
												QuerySettingsBuilder.Reason.SortInfo |
												QuerySettingsBuilder.Reason.ContextInfo |
												QuerySettingsBuilder.Reason.TopLevelQueryOnly |
												QuerySettingsBuilder.Reason.FilterInfo,
												null,
												query,
												Global.FilterMeta);
			query.Select(orderAttribDef);
			query.Paging = new Paging(0, 1);
			LoadFilterContextFromParameters(query.FilterContext);
			isAscending = query.OrderBy[0].Direction == Order.Ascending;
			return Global.ServicesFrontEnd.Retrieve(query);
		}

		/// <summary>
		/// For an ascending rank the asset gets a rank just before the given one; for a descending
		/// rank, just after it. Either way it sorts in front of that asset. Only the Order value is
		/// saved, on a fresh asset for the oid.
		/// </summary>
		private static void SaveRankBefore(Oid myOid, Rank topRank, bool isAscending)
		{
			Rank rank = isAscending ? topRank.Before : topRank.After;
			var asset = new StandardAsset(myOid);
			asset.SetAttributeValue("Order", rank);
			Global.Services.Save(asset);
		}

		/// <summary>
		/// Builds the same query as a page query but shifts the start back by one with a size of 1,
		/// so it returns the row just before the current page. The sort direction is reported so
		/// the caller can place the rank on the correct side.
		/// </summary>
		private QueryResult ExecuteQueryForPreviousAsset(IQuerySettings querySettings, out bool isAscending)
		{
			IQuery2 query = QuerySettingsBuilder.BuildQuery(querySettings, LicensedColumnTerms.GetAttributeSelection().Token);
			AppendChildCount(querySettings, query, RootOid, 0);
			SelectNeededAttributes(query);
			LoadFilterContextFromParameters(query.FilterContext);
			ApplyPagingToPreviousAssetQuery(query);

			isAscending = query.OrderBy[0].Direction == Order.Ascending;
			return Global.ServicesFrontEnd.Retrieve(query, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys);
		}

		/// <summary>
		/// A filter bar is shown only when a filter layout is configured.
		/// </summary>
		private bool HasFilter
		{
			get { return Settings.NewFilter.Value != null; }
		}
		
		private bool ExpandAll
		{
			get { return _expandall; }
		}

		private string ExpandRow
		{
			get { return _expandrow; }
		}

		/// <summary>
		/// Produces one unsaved asset of the type named by NewRowForAssetType in the current add
		/// context. It is wrapped as a one-row result whose query is built on that asset's type.
		/// </summary>
		private QueryResult GetFakeQueryResultForNewAsset()
		{
			Oid contextoid = ContextOidForAdd;
			AssetList results = new AssetList();
			results.Add(CreateUnsavedAsset(contextoid, GridGadgetRequest.NewRowForAssetType));
			return new QueryResult(new Query2(results[0].AssetType), results, 1);
		}

		/// <summary>
		/// Creates one unsaved asset per row setting, in the same order, so list index i lines up
		/// with newRowSettings[i].ID in CreateRows. An empty list gives an empty result with a
		/// total of 0.
		/// </summary>
		protected QueryResult GetFakeQueryResultForMultipleNewAssets(IList<GridGadgetRequest.NewRowSetting> rowSettings)
		{
			AssetList Results = new AssetList();
			Oid contextoid = ContextOidForAdd;
			foreach (GridGadgetRequest.NewRowSetting rowSetting in rowSettings)
			{
				Results.Add(CreateUnsavedAsset(contextoid, rowSetting.AssetType));
			}

			return new QueryResult(new Query2(Global.MetaModel.GetAssetType("Story")), Results, Results.Count);
		}

		/// <summary>
		/// Types that define AssetState get it marked Active as a calculated value on the new
		/// asset; other types are left unchanged.
		/// </summary>
		private Asset CreateUnsavedAsset(Oid contextOid, string assetTypeToken)
		{
			IAssetType assetType = Global.MetaModel.GetAssetType(assetTypeToken);
			Asset result = GetNewAsset(contextOid, assetType);
			IAttributeDefinition attributeDefinition;
			if (assetType.TryGetAttributeDefinition("AssetState", out attributeDefinition))
			{
				result.SetCalculatedAttribute(attributeDefinition, AssetState.Active);
			}

			return result;
		}

		protected virtual Asset GetNewAsset(Oid contextOid, IAssetType assetType)
		{
			return Global.Services.GetNewAsset(assetType, contextOid);
		}

		/// <summary>
		/// Resolved once per gadget and reused for every new row, for pending-update keys and for
		/// cell arguments.
		/// </summary>
		protected Oid ContextOidForAdd
		{
			get { return _contextOidForAdd ?? (_contextOidForAdd = GetContextOidForAdd()); }
		}

		/// <summary>
		/// Precedence: an explicit ContextOid setting wins; without one, the room context is used,
		/// then the primary scope context, then the default scope.
		/// </summary>
		protected virtual Oid GetContextOidForAdd()
		{
			Oid addcontext;
			if (string.IsNullOrEmpty(Settings.ContextOid))
			{
				if (!Global.ContextManager.RoomContext.IsNull)
				{
					return Global.ContextManager.RoomContext;
				}
				addcontext = Global.ContextManager.PrimaryScopeContext;
				if (addcontext.IsNull)
					addcontext = Global.ContextManager.DefaultScope;
			}
			else
			{
				addcontext = Helper.ResolveContextOid(Settings.ContextOid);
			}
			return addcontext;
		}

		protected virtual bool ShowPrintCards
		{
			get { return false; }
		}
		protected override void InternalConfigure()
		{
			base.InternalConfigure();
			// Sort, ExpandAll, ExpandRow and colorBloom are one-shot parameters. Each is removed
			// from Parameters after being read, so it does not carry over into later renders that
			// reuse Parameters.
			IDictionary Sort = (IDictionary)Parameters["Sort"];
			if (Sort != null)
			{
				Parameters.Remove("Sort");
				// Clearing resets the user sort flags and removes the OrderBy token from the top
				// tier and each first sub-query below it.
				if (Sort.Contains("Clear"))
				{
					Settings.UserDefinedSort = false.ToString();
					Settings.MajorSort = null;
					Settings.SortOrder = null;
					for (IQuerySettings settings = Settings.Query;
						settings != null;
						settings = settings.SubQueries.FirstOrDefault())
					{
						settings.OrderByToken = null;
					}
				}
				else
				{
					// Stores the chosen column and direction, then applies the sort to that
					// column's term. When the name matches no column, the settings still change
					// but no query order is altered.
					string columnName = (string)Sort["MajorSort"];
					string sortOrder = ((string)Sort["SortOrder"]);
					Settings.MajorSort = columnName;
					Settings.SortOrder = sortOrder;
					Settings.UserDefinedSort = true.ToString();
					int columnIndex = Columns.IndexOf(column => column.Name == columnName);
					if (columnIndex >= 0)
					{
						ColumnTerm column = ColumnSelection[columnIndex];
						ApplySort(sortOrder, column);
					}
				}
			}
			// An explicit ExpandAll parameter wins. Without one, the ExpandAll setting applies
			// only when the client sent no TreeState, so a saved expansion state is not
			// overridden.
			object expandAllArg = Parameters["ExpandAll"];
			if (expandAllArg != null)
			{
				Parameters.Remove("ExpandAll");
				_expandall = (bool)expandAllArg;
			}
			else if (TreeState == null && Settings.ExpandAll != null)
			{
				_expandall = Boolean.Parse(Settings.ExpandAll);
			}
			_expandrow = (string) Parameters["ExpandRow"];
			if(_expandrow != null)
                Parameters.Remove("ExpandRow");
		    // Accepts only an ICollection<string>; any other value or a missing parameter gives an
		    // empty list.
		    _colorBloom = Parameters["colorBloom"] as ICollection<string> ?? new List<string>();
		    Parameters.Remove("colorBloom");
		}
		protected virtual void ApplySort(string sortOrder, ColumnTerm ctb)
		{
			// A null order means ascending; otherwise the string is parsed by enum name, and
			// Enum.Parse throws for a name that is not defined.
			ctb.ApplySort(sortOrder == null ? Order.Ascending : (Order)Enum.Parse(typeof(Order), sortOrder), Settings.Query);
		}

		protected virtual V1Div CreateGadgetWrapper(GridTable table, bool hasResults, Gadget filter, Paging paging)
		{
			SetParameters();

			// These attributes hand drag, click and drop handling for the table to the client-side
			// grid script.
			table.Attributes.Add("onmousedown", "V1.Html.Drag.Start(event, this)");
			table.Attributes.Add("onclick", "V1.Gadgets.Grid._RowClick(event)");
			table.Attributes.Add("dragsourceimgsrc", "V1.Gadgets.GetDragIcon(drag.sourceelement)");
			table.Attributes.Add("ondragmarktarget", "V1.Gadgets.Grid.DragMarkTarget(marking, drag)");
			table.Attributes.Add("ondragdrop", DragDropHandler);

			if (RankOrder != null)
			{
				// Tells the client script the rank direction for drops. The attribute is left out
				// when the grid has no rank order.
				table.Attributes.Add("_v1_rankorder", RankOrder.Direction.ToString());
			}

			// Layout is an anchor named with the gadget ID, then the title bar, content and footer
			// inside the gadgetbox div, all wrapped in an outer div classed with the gadget type.
			var linkElem = new V1Link { Name = ID };
			var gadgetboxdiv = new V1Div("gadgetbox") { linkElem };
			AddTitleBar(gadgetboxdiv);
			gadgetboxdiv.AddControl(CreateContent(table, filter, hasResults, paging));
			AddFooter(gadgetboxdiv);
			var gadgetOuterdiv = new V1Div(GadgetType) { gadgetboxdiv };
			if (!hasResults)
				gadgetOuterdiv.AddClass("noresults");
			AddStandardAttributes(gadgetOuterdiv);
			// The outer div's data attribute carries the table's ID so the client can find the
			// table from the gadget.
			gadgetOuterdiv.Attributes.Add("data", table.ID);
			
			ScriptSite.Uses("V1.Html.Drag");
			ScriptSite.Uses("V1.Html.Checkbox");
			ScriptSite.Uses("V1.Gadgets.Grid");
			ScriptSite.Uses("V1.Gadgets.Grid.MultiSelect");

			RegisterOnTopics(Settings.OnTopics);
			RegisterSync(SyncChannelToListenTo);
			AnnounceSync(SyncChannelToAnnounceTo);

			ScriptSite.RegisterScript("V1.Gadgets.Grid.Initialize(#)", ID);

			// Preselects the asset-context row by storing a selection keyed on _v1_asset, but only
			// when no selection is already in Parameters.
			if (SelectAssetContext && Parameters["SelectedRow"] == null)
			{
				var selection = new ListDictionary();
				selection["selectedKey"] = "_v1_asset";
				selection["selected"] = AssetContext.Token;

				Parameters["SelectedRow"] = selection;
			}

			return gadgetOuterdiv;
		}

		protected virtual string DragDropHandler
		{
			get
			{
				return "V1.Gadgets.Grid.DragDrop(this, drag)";
			}
		}

		protected virtual string SyncChannelToListenTo
		{
			get
			{
				return SyncChannel.OrElse("GadgetSync");
			}
		}

		protected virtual string SyncChannelToAnnounceTo
		{
			get
			{
				return SyncChannel;
			}
		}

		protected void AddTitleBar(V1Div gadgetboxdiv)
		{
			gadgetboxdiv.AddControl(CreateTitlebar());
		}
		/// <summary>
		/// GetTitlebar returns null when there is neither a title nor any quick-add link, and then
		/// none of the header extras are inserted.
		/// </summary>
		protected virtual V1ControlRenderer CreateTitlebar()
		{
			var titlebar = GetTitlebar(false);
			if (titlebar != null)
			{
				InsertHeaderLinks(titlebar);
				InsertHeaderCheckbox(titlebar);
				InsertCloseIconOnHeader(titlebar);
			}
			return titlebar;
		}
		public virtual V1Div CreateContent(GridTable table, Gadget filter, bool hasResults, Paging paging)
		{
			// The filter is null on partial renders, and the pager is null when the total is not
			// positive.
			var gadgetcontentdiv = new V1Div("content") { filter, CreateActionBar(table, hasResults, CreatePager(paging), paging.TotalPages) };
			if (!hasResults)
				gadgetcontentdiv.AddClass("noresults");
			
			// The table is wrapped in its own div inside the content div.
			if (table != null)
				gadgetcontentdiv.AddControl(new V1Div("grid-table-wrapper") { table });
			return gadgetcontentdiv;
		}

		private void AddFooter(V1Div gadgetboxdiv)
		{
			var footerElement = new V1Div("grid-footer");
			AddFooterContent(footerElement);
			gadgetboxdiv.Add(footerElement);
		}

		protected virtual void AddFooterContent(V1Div footer)
		{
			//This is intentionally left empty.  Descendant classes may override it to add content into the 'grid-footer'
		}

		private Pager CreatePager(Paging paging)
		{
			// No pager is built for an empty or unknown total.
			if (paging.Total <= 0) return null;
			return new Pager(paging.Total, paging.Start, paging.Size, ScriptSite);
		}

		protected override Controls.IRenderable BuildGridToolbox()
		{
			var toolbox = new FluffyActionMenu(ScriptSite) { MenuButtonType = Controls.ButtonClass.ButtonType.iconButton };
			// The return value records whether a customize link was added, which the reset-default
			// decision below uses.
			bool haveCustomize = InsertCustomizeLink(toolbox);
			
			InsertExportLink(toolbox);
			InsertPrintCardLink(toolbox);

			toolbox.AddAction(new RefreshGadgetAction(ID, Global.Loc));
			if (IsSortable)
				toolbox.AddAction(new ResetSortAction(ID, Settings.UserDefinedSort == true.ToString(), Global.Loc));
			// Reset-to-default is offered only when enabled and something is actually
			// customizable: the customize link, sorting or a filter.
			if (Settings.ShowResetDefault)
			{
				if (haveCustomize || IsSortable || HasFilter)
					toolbox.AddAction(new CustomizeResetAction(ID, Global.Loc));
			}

			return toolbox;
		}

		protected virtual bool Collapsible
		{
			get { return false; }
		}

		/// <summary>
		/// Precedence: an explicit Title setting, otherwise the display name of the TitleAttribute
		/// definition, otherwise null.
		/// </summary>
		public virtual String GetTitle()
		{
			String title = null;
			if (!string.IsNullOrEmpty(Settings.Title))
			{
				title = Settings.Title;
			}
			else if (!string.IsNullOrEmpty(Settings.TitleAttribute))
			{
				title = Global.MetaModel.GetAttributeDefinition(Settings.TitleAttribute).DisplayName;
			}
			return title;
		}

		public virtual TitleBar GetTitlebar(bool collapsed)
		{
			string title = GetTitle();
			TitleBar titlebar = new TitleBar(GadgetPath, Settings.TitleClass);
			
			// A title bar with neither a title nor header links is dropped entirely, and callers
			// receive null.
			if (title == null && !HasHeaderLinks(titlebar)) 
				return null;

			if (collapsed)
			{
				titlebar.AddClass("titlebar-collapsed");
			}
			if (title != null)
			{
				// The title is passed through the localizer, so a localization key in settings is
				// shown resolved.
				titlebar.Title = Localizer.Resolve(title);
			}
			return titlebar;
		}

		public void InsertHeaderCheckbox(V1ControlRenderer titleBar)
		{
			var titlecheckboxsettings = Settings.TitleCheckbox;
			// Shown only when a checkbox value is configured and its VisibleIf predicate, if one
			// is set, evaluates true.
			if (titlecheckboxsettings != null && !string.IsNullOrEmpty(titlecheckboxsettings.Value))
			{
				var visibleIf = titlecheckboxsettings.VisibleIf;
				if (visibleIf != null && !Predicate.EvaluateToken(visibleIf, null))
					return;
				var checkbox = new V1CheckBox(ScriptSite);
				checkbox.AddClass("checkbox");
				checkbox.ClickHandler = Web.ScriptSite.FormatScript(Settings.TitleCheckbox.OnChangeHandler);
				ScriptSite.Uses("V1.Html.Checkbox");
				var checkboxlabel = new V1Label("titlecheckbox") { checkbox, Localizer.Resolve(Settings.TitleCheckbox.Name) };
				titleBar.AddControl(new V1Div("titlecheckbox") { checkboxlabel });
			}
		}

		/// <summary>
		/// Answers whether InsertHeaderLinks would add anything. It runs the same AddQuickAdd calls
		/// against a throwaway menu, so the two methods agree on which links count.
		/// </summary>
		private bool HasHeaderLinks(TitleBar titlebar)
		{
			if (Settings.QuickAddMenu != null)
			{
				// With a configured quick-add menu, links exist only if the stored menu is found
				// and has at least one action.
				var actions = Global.SystemEntitySpace.Get<ActionMenu>(Settings.QuickAddMenu);
				return actions != null && actions.Actions.Count > 0;
			}
	
			else
			{
				var menu = new FluffyActionMenu(ScriptSite);

				// The secondary link is added before the primary, in the same order
				// InsertHeaderLinks uses.
				var secondarylinkAdded = AddQuickAdd(Settings.QuickAddControl2, menu);
				var primarylinkAdded = AddQuickAdd(Settings.QuickAddControl, menu);

				return primarylinkAdded || secondarylinkAdded;
			}
		}

		private void InsertHeaderLinks(TitleBar titlebar)
		{
			if (Settings.QuickAddMenu != null)
			{
				var actions = Global.SystemEntitySpace.Get<ActionMenu>(Settings.QuickAddMenu);
                // A configured quick-add menu replaces the individual quick-add settings
                // completely; the two sources are never combined.
                titlebar.AddRight((IRenderable)Util.UIFactory.Default.ProcessEntity(actions));
				return;
			}

			var menu = new FluffyActionMenu(ScriptSite) { MenuButtonType = Controls.ButtonClass.ButtonType.create};

			var secondarylinkAdded = AddQuickAdd(Settings.QuickAddControl2, menu);
			var primarylinkAdded = AddQuickAdd(Settings.QuickAddControl, menu);

			if (primarylinkAdded || secondarylinkAdded)
				titlebar.AddRight(menu);
		}

		private void InsertCloseIconOnHeader(TitleBar titlebar)
		{
			if (Settings.ShowCloseOnHeader)
			{
				var close = new V1Link("cancel"){Title = "Close"};
				close.Add(new V1Svg(new IconModel("close")));
				titlebar.AddAfterTitle(close);
			}
		}

		/// <summary>
		/// Adds a modal customize action when the GridCustomize feature is visible and a customizer
		/// is configured. The popup URL carries the gadget path and the ID to refresh afterwards.
		/// </summary>
		private bool InsertCustomizeLink(IActionAggregator toolbox)
		{
			if (VisibilityExtensions.IsFeatureVisible("GridCustomize") && Settings.Customizer != null)
			{
				var path = new Hashtable { 
					{"GadgetType", Settings.Customizer},
					{"gadget", Settings.ProfilePath},
					{"ResetGadget", ID},
					{"aspage", "1"}
				};
				if (Global.FilterMeta.Context != null)
				{
					path.Add("FilterMetaContext", Global.FilterMeta.Context);
				}

				toolbox.AddAction(new ModalPopupAction2(Localizer.Resolve("Link'Customize"), UrlResolver.GadgetPath(path), true, false));
				return true;
			}
			return false;
		}

		private void InsertExportLink(IActionAggregator toolbox)
		{
			// Export actions default to on when the ExportLink setting is missing.
			if (Helper.ToBool(Settings.ExportLink, true))
			{
				toolbox.AddAction(new HtmlExportGridAction(Settings.ProfilePath, Global.ContextManager,
														   Global.FilterMeta, Global.Loc));
				toolbox.AddAction(new ExportGridAction(Settings.ProfilePath, Global.ContextManager,
													   Global.FilterMeta, Global.Loc));
			}
		}

		private void InsertPrintCardLink(IActionAggregator toolbox)
		{
			if (ShowPrintCards)
			{
				toolbox.AddAction(new PrintCardAction(Settings.ProfilePath, Global.Loc));
			}
		}

        /// <summary>
        /// Returns an anonymous object that MenuContextBuilder serializes to JSON for the lightbox.
        /// Save and New is bound to key code 13 (Enter) and Cancel to 27 (Escape). Save and View is
        /// left out for Link asset types.
        /// </summary>
        protected virtual object ModalConfigBuilder(IAddLinkSettings addLinkSettings, IAssetType assetType, Oid assetContext)
        {
            var buttons = new List<object> { new { Text = "Link'Save", Method = "V1.Gadgets.Detail.SaveAndRefresh", Class = Controls.ButtonClass.ButtonType.confirm.ClassName }, new { Text = "Link'Save and New", Method = "V1.Gadgets.Detail.SaveAndNew", KeyCode = 13, Class = Controls.ButtonClass.ButtonType.confirm.ClassName } };
            if (!assetType.Is(Helper.ToAssetType("Link")))
                buttons.Add(new { Text = "Link'Save and View", Method = "V1.Gadgets.Detail.SaveAndView", Class = Controls.ButtonClass.ButtonType.confirm.ClassName });
            buttons.Add(new { Text = "Link'Cancel", Method = "V1.Gadgets.Detail.CancelModal", KeyCode = 27, Class = Controls.ButtonClass.ButtonType.cancel.ClassName });
            return new
            {
                Title = Localizer.Resolve("Title'" + assetType.Token),
                TitleKey = "CenterScreen",
                ContainerClass = "add-child-test",
                RefreshAll = addLinkSettings.RefreshAllOnSave,
                ButtonArguments = buttons
            };
        }

        /// <summary>
        /// Collects the context a quick-add lightbox needs: the asset context, primary scope,
        /// bubble oids and initial values, the new type token and the parent gadget ID. It returns
        /// them as JSON. With no context manager, the primary scope token is taken from Oid.Null.
        /// </summary>
        private string MenuContextBuilder(IAddLinkSettings addLinkSettings)
        {
            Oid primaryScopeContext = Global.ContextManager == null ? Oid.Null : Global.ContextManager.PrimaryScopeContext;
            IAssetType assetType = Global.MetaModel.GetAssetType(addLinkSettings.AssetTypeKey);
            Oid assetContext = Helper.ResolveContextOid(addLinkSettings.SourceContext);

            var quickAdd = new {
                AssetContext = assetContext.Token,
                PrimaryScopeContext = primaryScopeContext.Token,
                Oids = FilterBubbleContext.Oids.Join(","),
                BubbleContext = FilterBubbleContext.GetInitialValuesTable(),
                NewAssetTypeToken = assetType.Token,
                ParentGadgetId = ID,
                ModalConfig = ModalConfigBuilder(addLinkSettings, assetType, assetContext)
            };

	        return quickAdd.ToJsonString();
        }

		/// <summary>
		/// Returns false only when the setting is empty, the type is hidden, or the DisplayIf
		/// predicate fails. In every other case it returns true, even when it adds only a disabled
		/// entry, or nothing at all because Value is "Inline" and the inline-add conditions do not
		/// hold.
		/// </summary>
		protected bool AddQuickAdd(IAddLinkSettings addLinkSettings, IActionAggregator menu)
		{
			if (addLinkSettings.Value == null)
				return false;

			IAssetType at = Global.MetaModel.GetAssetType(addLinkSettings.AssetTypeKey);

			if (!Global.Visibility.IsVisible(at))
				return false;

			if (addLinkSettings.DisplayIf != null)
			{
				string displayIfPredicate = addLinkSettings.DisplayIf;
				var predicate = Predicate.CreatePredicate(displayIfPredicate);
				var args = new PredicateArguments { SourceGadget = this };

				bool visible = predicate.Evaluate(args);
				if (!visible)
				{
					return false;
				}
			}

			// The tooltip key is the unresolved title key with "Quick'" in front, so the default
			// gives "Quick'Link'Add".
			string title = addLinkSettings.LinkTitle ?? "Link'Add";
			string tooltiplocalizationkey = "Quick'" + title;
			string tooltip = Localizer.Resolve(tooltiplocalizationkey);
			title = Localizer.Resolve(title);
			if (CanAdd(at))
			{
				if (addLinkSettings.Type == "CrossGadget")
				{
					menu.AddAction(new QuickAddGridAction(title, true, true, at.Token));
				}
				else
				{
					// Inline add needs an editable grid, the inlineadd mode and a non-null primary
					// scope. The URL requests level 0 with NewRowForAssetType, the value
					// GetFakeQueryResultForNewAsset later reads.
					if (Editable && addLinkSettings.Mode == "inlineadd" && !ContextManager.PrimaryScopeContext.IsNull)
					{
						IDictionary parameters = new ListDictionary();
						parameters["gadget"] = GadgetPath;
						parameters["Level"] = "0";
						parameters["NewRowForAssetType"] = at.Token;
						menu.AddAction(new InlineAddAction(tooltip, true, true,
							ID, UrlResolver.GadgetPath(parameters)));
					}

					if (addLinkSettings.Value != "Inline")
					{
						// The lightbox receives its context as JSON from MenuContextBuilder.
						// Otherwise a popup page is opened with RefreshGadgetKey pointing back at
						// this gadget, and the bubble context is serialized separately.
						if (addLinkSettings.UseLightbox)
						{
							var quickAdd = MenuContextBuilder(addLinkSettings);

                            menu.AddAction(new QuickAddLightboxAction(title, true, true, addLinkSettings.ProfilePath, quickAdd));
						}
						else
						{
							var primaryScopeContext = Global.ContextManager == null ? Oid.Null : Global.ContextManager.PrimaryScopeContext;
							var bubbleContext = new
							{
								BubbleOids = FilterBubbleContext.Oids.Join(","),
								AssetContext = AssetContext.Token,
								InitialValues = JsonConvert.SerializeObject(FilterBubbleContext.GetInitialValuesTable()),
								PrimaryScope = primaryScopeContext.Token
							};

							var path = new V1Url();
							path.SetParameter("Page", addLinkSettings.ProfilePath);
							path.SetParameter(RefreshGadgetKey, ID);
							var bubbleContextJson = bubbleContext.ToJsonString();
							menu.AddAction(new QuickAddPopupAction(title, true, true, path.ToString(), bubbleContextJson));
						}
					}
				}
			}
			else
			{
				// When the user cannot add the type, a disabled entry keeps the link visible and
				// AddQuickAdd still returns true.
				menu.AddAction(new DisabledAction(title, true));
			}
			return true;
		}

		protected override string GadgetClass
		{
			get { return "grid"; }
		}

		/// <summary>
		/// A row counts as draggable only if it is writable and passes IsAssetDraggable. Unsaved
		/// rows are never draggable, because their oid is null.
		/// </summary>
		protected virtual bool HasDraggableRow(IEnumerable<Asset> assets)
		{
			return assets.Any(asset => !Helper.IsReadOnly(asset) && IsAssetDraggable(asset));
		}

		private V1Controls.GridTable CreateGridTable(QueryResult savedRows, QueryResult unsavedRows, IList<GridGadgetRequest.NewRowSetting> newRowSettings)
		{
			// Both result sets count: a table with only unsaved rows still has rows.
			bool bHasRows = (savedRows.Assets.Count > 0 || unsavedRows.Assets.Count > 0);
			bool hasDraggableRow = HasDraggableRow(unsavedRows.Assets.Union(savedRows.Assets));
			var table = new V1Controls.GridTable("gridtable effective-asset-state-closed");
			table.Attributes.Add("cellpadding", "2px");
			// The multiselect attribute is set only when there are multi-actions and at least one
			// row.
			if (HasMultiActions & bHasRows) table.Attributes.Add("multiselect", "true"); 
			table.Attributes.Add("_v1_update_key", ID);
			table.Attributes.Add("_v1_tree_key", ID);
			table.Attributes.Add("_v1_multiselect_key", ID);
			table.DefaultBody.AddClass("main");
			// New unsaved rows go into a separate "inline-add" body with a known ID, kept apart
			// from saved rows in the default body.
			V1Controls.GridBody gridBody = table.NewBody();
			gridBody.AddClass("inline-add");
			gridBody.ID = ID + "_body";
			if (bHasRows)
			{
				CreateRows(unsavedRows.Assets, unsavedRows.Assets, unsavedRows.Query, gridBody, QueryLevel, newRowSettings);
				CreateRows(savedRows.Assets, savedRows.Assets, savedRows.Query, table.DefaultBody, QueryLevel, new List<GridGadgetRequest.NewRowSetting>());
			}
			// Tree cells are finished and the header is built only after all rows exist, because
			// IsTreeGrid and the header's expand controls depend on _treegrid, which CreateRow
			// sets.
			ApplyTreeCells();
			PrependHeaderRow(savedRows.Query, table, bHasRows, hasDraggableRow);

			table.Attributes.Add("_v1_treegrid", (bHasRows && IsTreeGrid).ToString().ToLowerInvariant());

			if (!bHasRows)
			{
				// The no-results row spans MaximumCells, read after the header row was added, so
				// it spans the header's full width.
				V1Controls.GridRow noResultsRow = table.NewRowInDefaultBody();
				noResultsRow.Attributes.Add("_v1_NoResultsRow", "true");
				V1Controls.GridCell cell = noResultsRow.NewCell("noresults");
				cell.Attributes.Add("colspan", table.MaximumCells.ToString());
				cell.AddControl(GetNoResultText());
			}

			// The client is told that editable fields are showing, except on single-row refreshes.
			if (ShowingEditableFields && !GridGadgetRequest.RowOnly)
			{
				ScriptSite.RegisterScript("V1.Gadgets.Grid.SetShowingEditableFields(#)", ID);
			}
			TrackVisibleColumns();
			return table;
		}

		protected virtual string GetNoResultText()
		{
			return Localizer.Resolve(Settings.NoResultText ?? "Title'No Results To Display");
		}

		/// <summary>
		/// Pairs a column with its term and with the shared index into Columns and ColumnSelection,
		/// so header and row code can reach all three together.
		/// </summary>
		protected class VisibleColumn
		{
			public ColumnTerm ColumnTerm;
			public int Index;
			public IColumnManagerColumn Column;
		}
		/// <summary>
		/// Computed once per gadget, after global visibility checks. Row building reuses the same
		/// list for every row.
		/// </summary>
		private IList<VisibleColumn> VisibleColumns
		{
			get { return _visibleColumns ?? (_visibleColumns = GetVisibleColumns().ToList()); }
		}

		/// <summary>
		/// Filters only on global visibility of both the column and its term. Per-asset visibility
		/// is checked later, cell by cell, in CreateRow.
		/// </summary>
		private IEnumerable<VisibleColumn> GetVisibleColumns()
		{
			for (int Index = 0; Index < Columns.Count; Index++)
			{
				IColumnManagerColumn column = Columns[Index];
				if (!column.IsVisible(Ambit.Global)) continue;
				ColumnTerm columnTerm = ColumnSelection[Index];
				if (!columnTerm.IsVisible(Ambit.Global)) continue;
				yield return new VisibleColumn { Column=column, ColumnTerm=columnTerm, Index=Index };
			}
		}

		/// <summary>
		/// Raises one tracking event per column name from GetColumnsToTrack that is visible. The
		/// base list is empty, so nothing is tracked unless a subclass supplies names.
		/// </summary>
		private void TrackVisibleColumns()
		{
			foreach (string columnName in GetColumnsToTrack())
			{
				if (VisibleColumns.Any(col => col.Column.Name == columnName))
				{
					GadgetEvents.GridColumnDisplayed(Settings.ProfilePath, new Dictionary<string, object> {
						{ "v1:columnName", columnName } 
					});
				}
			}
		}

		protected virtual IEnumerable<string> GetColumnsToTrack()
		{
			return Enumerable.Empty<string>();
		}

		/// <summary>
		/// Execute the given action for each Column that has a Index in <ColumnSelection>
		/// Wraps the syntactical kludge needed to visit the [different types] Column/Indices/Terms
		/// in Foreach-construct.
		/// </summary>
		private void DoForVisibleColumns(Action<IColumnManagerColumn, ColumnTerm, int> action)
		{
			VisibleColumns.ForEach(vc => action(vc.Column, vc.ColumnTerm, vc.Index));
		}

		public virtual bool IsDraggable
		{
			get
			{
				return IsRankEnabled;
			}
		}

		/// <summary>
		/// The header cells must line up with the cells CreateRow builds: the grip cell when any
		/// type is draggable, then the multiselect checkbox, then one cell per visible non-icon
		/// column, then the action header.
		/// </summary>
		private void PrependHeaderRow(IQuery2 query, V1Controls.GridTable table, bool bHasRows, bool hasDraggableRow)
		{
			V1Controls.GridRow headerRow = table.Head.NewRow("header");
			if (DragableTypes.Any())
			{
				var gripsHeaderCntrl = headerRow.NewCell("center");
                gripsHeaderCntrl.Attributes.Add("style", "text-align: center;");
		        gripsHeaderCntrl.AddClass("hasGrippy");
			}
			if (HasMultiActions)
			{
				var selectAllButton = new V1CheckBox(ScriptSite);
				selectAllButton.Attributes.Add("_v1_multiselector", "1");
				selectAllButton.Attributes.Add("data-trackingid", "grid-row-select-all");
				selectAllButton.ClickHandler = "V1.Gadgets.Grid.MultiSelect.ToggleAll('" + selectAllButton.ID + "');";
				var multiSelectHeaderCntrl = headerRow.NewCell();
                multiSelectHeaderCntrl.Attributes.Add("style", "text-align: center;");
				multiSelectHeaderCntrl.AddControl(selectAllButton);
			}
			// The expand and collapse links go into the first non-rank column header. This matches
			// the first non-rank row cell, which receives the expander.
			bool addTreeControls = (bHasRows && IsTreeGrid);

			if (addTreeControls)
			{
				headerRow.Attributes.Add("_v1_tree_header", "1");
			}
			DoForVisibleColumns((column, colTerm, i) =>
			{
                if (ColumnSelection.IsIconColumn(colTerm))
                    return; // don't show headers on icon columns

				V1Controls.GridCell cell = headerRow.NewCell();
				if (addTreeControls && !ColumnSelection.IsRankColumn(colTerm))
				{
					addTreeControls = false;

					// Expand-all is offered only when the setting allows it, and it is marked
					// expanded when the current render was built with ExpandAll. Collapse-all is
					// always added.
					if (Settings.CanExpandAll)
					{
						var linkExpand = new V1Link("expandall show") { Title = Localizer.Resolve("Tooltip'ExpandAll") };
						linkExpand.Attributes.Add("onclick", "V1.Gadgets.Grid.ExpandAll(event)");
						linkExpand.Add(new V1Svg(new IconModel("circle-plus")));
						if (ExpandAll)
							linkExpand.Attributes.Add("expanded", "1");
						cell.AddControl(linkExpand);
					}
					var linkCollapse = new V1Link("collapseall hide") { Title = Localizer.Resolve("Tooltip'CollapseAll") };
					linkCollapse.Attributes.Add("onclick", "V1.Gadgets.Grid.CollapseAll(event);");
					linkCollapse.Add(new V1Svg(new IconModel("circle-minus")));
					
					cell.AddControl(linkCollapse, "&nbsp;");
				}
				if (column.Justify != ColumnManager.JustifyOption.Left)
				{
					cell.AddClass(column.Justify.ToString());
				}

				// colDir stays None when the column cannot sort, which is what later decides
				// whether a sort click handler is attached.
				var colDir = ColumnSelection.ColumnSort.None;
			    string heading = column.Heading;
				string header;
				if (string.IsNullOrEmpty(heading))
				{
					header = "&nbsp;";
				}
				else
				{
                    header = Localizer.Resolve(heading);
					header = string.IsNullOrEmpty(header) ? "&nbsp;" : HttpUtility.HtmlEncode(header);
				}

				EditabilityDirection makeEditable = EditabilityDirection.NoChange;
				// An editability toggle is offered only in an editable grid, for a column that can
				// be editable, is neither always nor never editable, and has a real header text.
				if (CanColumnBeEditable(column) && !column.IsAlwaysEditable && !column.IsNeverEditable && Editable && header != "&nbsp;")
				{
					// The toggle flips the column's current state: an editable column offers
					// MakeUnEditable, any other offers MakeEditable.
					makeEditable = IsEditable(column) ? EditabilityDirection.MakeUnEditable : EditabilityDirection.MakeEditable;
				}

				IRenderable columnHeaderRenderer;
				if (!string.IsNullOrEmpty(column.SvgHeaderIcon))
					columnHeaderRenderer = new V1Svg(new IconModel(column.SvgHeaderIcon, null, "svg-header"));
				else if (!string.IsNullOrEmpty(column.HeaderIcon))
					columnHeaderRenderer = new V1Image(Global.Skin.ResolveImage(column.HeaderIcon));
				else
					columnHeaderRenderer = new V1Container { header };
				if (!CanSort(column) || !colTerm.IsSortable)
				{
					cell.Add(columnHeaderRenderer);
				}
				else
				{
					ColumnSelection.ColumnSort curDir = colTerm.GetSort(query);

					// For the major-sort column an unsorted query is shown as ascending. A missing
					// SortOrder setting is filled in from that direction, while a stored SortOrder
					// overrides the query. With MajorSort "Name", SortOrder null and no query
					// sort, curDir becomes Ascending and SortOrder becomes "Ascending".
					if (column.Name == Settings.MajorSort)
					{
						if (curDir == ColumnSelection.ColumnSort.None)
						{
							curDir = ColumnSelection.ColumnSort.Ascending;
						}
						if (Settings.SortOrder == null)
						{
							Settings.SortOrder = (curDir == ColumnSelection.ColumnSort.Ascending ? Order.Ascending : Order.Descending).ToString();
						}
						else
						{
							curDir = (ColumnSelection.ColumnSort)Enum.Parse(typeof(ColumnSelection.ColumnSort),
							                                                Settings.SortOrder);
						}
					}

					// The direction a click will request is the opposite of the current one; an
					// unsorted column requests Ascending first.
					colDir = curDir == ColumnSelection.ColumnSort.Ascending ? ColumnSelection.ColumnSort.Descending : ColumnSelection.ColumnSort.Ascending;

					cell.AddControl(new V1Link("sortable") { columnHeaderRenderer });

					// The arrow is rotated 270 when ascending and 90 when descending. It is shown
					// only when the column is sorted and either no major sort is set or this is
					// the major-sort column.
					if (IsMajorSort(column, curDir))
					{
						bool ascending = curDir == ColumnSelection.ColumnSort.Ascending;
						var arrow = new IconModel("right-arrow");
						arrow.Title = Localizer.Resolve("Tooltip'ClickToSort'" +heading);
					    arrow.Rotate = ascending ? "270" : "90";
						cell.AddControl("&nbsp;", new V1Svg(arrow));
					}
				}

				string title = "";
				// A click handler and tooltip are attached only when a click would sort or toggle
				// editability. The handler receives the column name plus both directions by enum
				// name, and the hints are joined with "; ".
				if (colDir != ColumnSelection.ColumnSort.None || makeEditable != EditabilityDirection.NoChange)
				{
					string handler = String.Format("V1.Gadgets.Grid.ColumnHeaderClick(event, '{0}', '{1}', '{2}');",
					                               column.Name, colDir, makeEditable);
					cell.HookEvent("click", handler);
					cell.AddClass("clickable");
					var hints = new List<string>();
					string markedheader = " " + header;
					if (colDir != ColumnSelection.ColumnSort.None)
					{
						hints.Add(Localizer.Resolve("Tooltip'ClickToSort'") + markedheader);
					}
					if (makeEditable == EditabilityDirection.MakeEditable)
					{
						hints.Add(Localizer.Resolve("Tooltip'DoubleClickToEnableEdit'") + markedheader);
					}
					else if (makeEditable == EditabilityDirection.MakeUnEditable)
					{
						hints.Add(Localizer.Resolve("Tooltip'DoubleClickToDisableEdit'") + markedheader);
					}
					title = String.Join("; ", hints.ToArray());
					cell.Attributes.Add("title", title);
				}
				// Column reordering by drag needs the same two conditions as the customize link in
				// the toolbox.
				if (VisibilityExtensions.IsFeatureVisible("GridCustomize") && Settings.Customizer != null)
				{
					cell.AddClass("draggable-column");
					cell.Attributes.Add("_v1_column", column.Name);
					cell.Attributes.Add("onmousedown", "V1.Html.Drag.StartColumn(event, this)");
					cell.Attributes.Add("dragsource", "V1.Gadgets.Grid.DragSourceColumn(this)");
					cell.Attributes.Add("dragsourceimgsrc", "V1.Gadgets.GetDragColumnContainer(this)");
					cell.Attributes.Add("dragtarget", "V1.Gadgets.Grid.DragTargetBeforeOrAfterColumn(this,drag,pagex,pagey)");
					cell.AddControl("&nbsp;", new V1Svg(new IconModel("grippy-icon","","col-swap-icon")));
				}
				// A header checkbox toggles every row checkbox in the column's checkbox group. It
				// is shown only when the column is editable in this grid.
				if (column.HasCheckbox && IsEditable(column))
				{
					var cb = new V1CheckBox(ScriptSite);
					cb.AddClass("checkbox");
					cb.Attributes.Add("align", "absmiddle");
					cell.AddControl("&nbsp;", cb);
					cb.ClickHandler =
						Web.ScriptSite.FormatScript(
							"V1.Gadgets.Grid.ToggleGridCheckBoxesByName(#, 'checkboxgroup', #, V1.Html.Checkbox.Get(this))", ID,
							column.CheckboxGroupValue);
					ScriptSite.Uses("V1.Html.Checkbox");
				}
			});
			AddActionHeader(headerRow);
		}

		/// <summary>
		/// The reset-sort link appears whenever the grid is sortable, but its click handler is
		/// hooked only when a user-defined sort is active. Without sorting, the cell holds a
		/// non-breaking space.
		/// </summary>
		private void AddActionHeader(V1Controls.GridRow headerrow)
		{
			V1Controls.GridCell cell = headerrow.NewCell();
			cell.AddClass("right");
			if (IsSortable)
			{
				bool active = Settings.UserDefinedSort == true.ToString();
				var link = new V1Link { Class = "reset-sort", Title = Localizer.Resolve("Link'Reset Sort") };
			    var icon = new IconModel("reset-icon");
                icon.Title = Localizer.Resolve("Link'Reset Sort");
			    link.AddControl(new V1Svg(icon));
				if (active)
					link.HookEvent("click", "V1.Gadgets.Grid.ClearSort(event);");
				cell.AddControl(link);
			}
			else
			{
				cell.AddControl("&nbsp;");
			}
		}

		private void ApplyTreeCells()
		{
			// For a flat grid no expanders or indentation spans are added to any cell.
			if (!IsTreeGrid)
			{
				return;
			}
			foreach (TreeCell treeCell in _treecells)
			{
				V1Controls.GridCell cell = treeCell.Cell;
				V1Link expanderlink = treeCell.ExpanderLink;
				AttachExpander(cell, expanderlink);
			}
		}

		/// <summary>
		/// Puts the row's expander, or an indentation placeholder for a childless row, in front of
		/// each control in the cell, so text in tree rows lines up.
		/// </summary>
		private void AttachExpander(V1ControlRenderer cell, V1Link expanderlink)
		{
			foreach (V1ControlRenderer control in cell.Controls)
			{
				V1ControlRenderer topcontrol = expanderlink;
				if (expanderlink == null)
				{
					topcontrol = new V1Span();
					topcontrol.Add(new V1Span("indented no-expander"));
				}
				control.PrependControl(topcontrol);
			}
		}

	    /// <summary>
	    /// Parsed with bool.TryParse, so a missing or unparsable setting leaves ranking enabled in
	    /// the multi-action menu.
	    /// </summary>
	    public bool DisableMultiActionRanking
	    {
	        get
	        {
	            bool disableRanking;
                bool.TryParse(Settings.DisableMultiActionRanking, out disableRanking);
	            return disableRanking;
	        }
	    }
        
        protected override IRenderable CreateMultiActionRow(int numberOfPages)
		{
			ActionLinkSettingsChildEnum multiactions = Settings.MultiActions;
			IList<FluffyAction> menuActionBuilders = new List<FluffyAction>();

            // The rank submenu lists top of scope when any type is scoped, then top of list, the
            // top-of-page submenu, bottom of list, and bottom of scope when scoped. The submenu
            // itself is enabled only when IsRankEnabled.
            if (AreRankableTypesVisible && !DisableMultiActionRanking)
			{
				var rankSubMenu = BuildRankSubMenu();
				menuActionBuilders.Add(rankSubMenu);

				if (AreAnyRankableTypesScoped)
				{
					rankSubMenu.AddAction(BuildRankToTopOfScope());
				}

				rankSubMenu.AddAction(BuildRankToTopOfListMenu());
				rankSubMenu.AddAction(BuildRankToPageSubmenu(numberOfPages));
				rankSubMenu.AddAction(BuildRankToBottomOfList());

				if (AreAnyRankableTypesScoped)
				{
					rankSubMenu.AddAction(BuildRankToBottomOfScope());
				}
			}

			var menuBuilder = new MultiActionMenuBuilder(multiactions, ScriptSite, ID, menuActionBuilders) { MenuButtonType = Controls.ButtonClass.ButtonType.inlinemultiaction };
			return menuBuilder.Root;
		}

		private RankAction BuildRankToBottomOfScope()
		{
			return new RankAction(RankPosition.Bottom, RankWithin.Project,
								  Localizer.Resolve("Link'Rank'Bottom'Scope"), true,
								  false);
		}

		private RankAction BuildRankToBottomOfList()
		{
			return new RankAction(RankPosition.Bottom, RankWithin.List,
								  Localizer.Resolve("Link'Rank'Bottom'List"), true,
								  false);
		}

		/// <summary>
		/// Adds one rank action per page. The label key adds one to the page value passed to the
		/// action, so page 0 is shown with the key "Link'Rank'Page'1".
		/// </summary>
		private SubMenuAction BuildRankToPageSubmenu(int numberOfPages)
		{
			var rankToPageSubmenu = new SubMenuAction(Localizer.Resolve("Link'Rank'Top'Page"),
											 true, false);
			numberOfPages.Times(page => 
				 rankToPageSubmenu.AddAction(new RankAction(page, Localizer.Resolve("Link'Rank'Page'" + (page + 1)), true, false)));
			return rankToPageSubmenu;
		}

		private RankAction BuildRankToTopOfListMenu()
		{
			return new RankAction(RankPosition.Top, RankWithin.List,
								  Localizer.Resolve("Link'Rank'Top'List"), true,
								  false);
		}

		private SubMenuAction BuildRankSubMenu()
		{
			return new SubMenuAction(Localizer.Resolve("Link'Rank"), IsRankEnabled, false);
		}

		private RankAction BuildRankToTopOfScope()
		{
			return new RankAction(RankPosition.Top + "." + RankWithin.Project,
								  Localizer.Resolve("Link'Rank'Top'Scope"), true, false);
		}

		/// <summary>
		/// Nested dictionaries keyed by oid tokens: each level maps a parent's token to a
		/// dictionary of its expanded children.
		/// </summary>
		private IDictionary TreeState
		{
			get
			{
				return (IDictionary)Parameters["TreeState"];
			}
		}

		/// <summary>
		/// Returns -1 when the setting is missing or not an integer. IsRowExpanded only uses
		/// positive values.
		/// </summary>
		private int MinimumDisplayLevel
		{
			get
			{
				int level;
				if (!int.TryParse(Settings.MinimumDisplayLevel, out level))
				{
					level = -1;
				}
				return level;
			}
		}

		/// <summary>
		/// Checks in order: expand-all, the single ExpandRow token, the requested row when the
		/// request marks it expanded, the minimum display level, then TreeState. With
		/// MinimumDisplayLevel 2 and no Level parameter, rows at levels 0 and 1 are expanded and
		/// deeper rows are not, whatever TreeState says.
		/// </summary>
		protected virtual bool IsRowExpanded(OidCollection parents, Oid oid, int level)
		{
			if (ExpandAll)
			{
				return true;
			}
			if (ExpandRow == oid.Token)
			{
				return true;
			}
			if (oid == MyOid && GridGadgetRequest.IsRowExpanded)
			{
				return true;
			}
			if (!LevelIsSpecified && MinimumDisplayLevel > 0)
			{
				return level < MinimumDisplayLevel;
			}
			if (parents == null)
			{
				return false;
			}
			IDictionary settree = TreeState;
			if (settree == null)
			{
				return false;
			}
			// Walks TreeState down the ancestor path: with parents [A, B] and row C, the row is
			// expanded only if TreeState[A][B][C] is non-null. Any missing step means collapsed.
			for (int i = 0; i < parents.Count; i++)
			{
				Oid parentOid = parents[i];
				settree = settree[parentOid.Token] as IDictionary;
				if (settree == null)
				{
					return false;
				}
			}
			if (settree[oid.Token] == null)
			{
				return false;
			}
			return true;
		}

		private void CreateRows(AssetList toplevel,
								AssetList list, IQuery2 query,
								V1Controls.GridBody tableBody,
								int level,
								IList<GridGadgetRequest.NewRowSetting> newRowSettings)
		{
			// Entry point for a result set: it starts with no parent and an empty ancestor stack.
			CreateRows(toplevel, null, list, query, tableBody, level, new OidCollection(), newRowSettings);
		}

		private void CreateRows(AssetList toplevel, Asset parent,
								AssetList list, IQuery2 query, V1Controls.GridBody tableBody, int level, OidCollection stack, IList<GridGadgetRequest.NewRowSetting> newRowSettings)
		{
			// Applies the CustomSort and PostFilter hooks to each level. TotalAvailable is copied
			// over because the new list would otherwise lose it.
			var sortedList = new AssetList(PostFilter(CustomSort(parent, list, level)));
			sortedList.TotalAvailable = list.TotalAvailable;
			list = sortedList;

			if (ExpandAll)
			{
				// Expand-all uses children already fetched with the assets, so it issues no
				// further queries. A non-recursive query moves to its SubQuery for the next level.
				// Each child level receives only its direct parent in the ancestor collection.
				int i = -1;
				foreach (Asset asset in list)
				{
					i++;
					string newRowKey = null;
					// New-row keys match newRowSettings by position, and only at the top level.
					if (level == 0 && i < newRowSettings.Count)
						newRowKey = newRowSettings[i].ID;
					if(VisibilityExtensions.IsVisible(asset.AssetType)) 
					{
						CreateRow(toplevel, parent, list, asset, i, tableBody, level, query, stack, newRowKey);
						if (asset.Children != null && asset.Children.Count > 0)
						{
							IQuery2 nextQuery = query.ParentRelation != null || query.Recursive ? query : query.SubQuery;
							var parents = new OidCollection { asset.Oid };
							CreateRows(toplevel, asset, asset.Children, nextQuery, tableBody, level + 1, parents,
									   new List<GridGadgetRequest.NewRowSetting>());
						}
					}
					else
					{
						CreateRowForNonVisibleAsset(asset, tableBody);
					}
				}
			}
			else
			{
				int i = -1;
				foreach (Asset asset in list)
				{
					i++;
					
					// Previously Global.Services.Retrieve() returned null for parents that were stripped away 
					// by parent relations. Now that RetrieveV1 is used behind the scene, this check is needed to 
					// eliminate parents that don't meet the parent relationship conditions.
					if(query.ParentOid == null || query.ParentRelation == null || query.ParentOid.Equals(asset.GetAttribute(query.ParentRelation).Value))
					{
						string newRowKey = null;
						if (level == 0 && i < newRowSettings.Count)
							newRowKey = newRowSettings[i].ID;
						if (VisibilityExtensions.IsVisible(asset.AssetType))
						{
							V1Link expander = CreateRow(toplevel, parent, list, asset, i, tableBody, level, query, stack,
													newRowKey);
							// For an expanded row the expander is marked fetched so the client
							// will not request its children again. Single-row refreshes render
							// just the row, without children.
							if (IsRowExpanded(stack, asset.Oid, level))
							{
								if (expander != null)
								{
									expander.Attributes.Add("fetched", "done");
								}
								if (!GridGadgetRequest.RowOnly)
								{
									// Recursive queries already carry their children on the asset.
									// Tiered queries fetch the next level through CreateChildRows.
									bool recursive = (query.ParentRelation != null || query.Recursive);
									if (recursive)
									{
										if (asset.Children != null && asset.Children.Count > 0)
										{
											var parents = new OidCollection(stack) { asset.Oid };
											CreateRows(toplevel, asset, asset.Children, query,
													   tableBody, level + 1, parents,
													   new List<GridGadgetRequest.NewRowSetting>());
										}
									}
									else
									{
										CreateChildRows(asset, tableBody,
														level, stack);
									}
								}
							}
						}
						else
						{
							CreateRowForNonVisibleAsset(asset, tableBody);
						}
					}
				}
			}
		}

		/// <summary>
		/// Replaces a row whose asset type is hidden with a single message cell. The message is
		/// localized from "AssetTypeNotVisible'" plus the type token.
		/// </summary>
		private void CreateRowForNonVisibleAsset(Asset asset, V1Controls.GridBody tableBody)
		{
			V1Controls.GridRow row = tableBody.NewRow();
			V1Controls.GridCell cell = row.NewCell("non-visible-asset gg");

			// The span is the visible column count plus one for the action cell, so 5 visible
			// columns give a colspan of 6.
			var colspan = VisibleColumns.Count;

			//One extra column - the one with the call to action text
			//that is also thre that has the ability to respond to row hover
			colspan++;

			cell.Attributes.Add("colspan", colspan.ToString());

			string assetTypeToken = asset.AssetType.Token;
			string localizerKey = String.Format("AssetTypeNotVisible'{0}", assetTypeToken);
			string message = Localizer.Resolve(localizerKey);
	
			cell.Add(message);
		}

		/// <summary>
		/// Hook for subclasses to drop assets after CustomSort. The base returns the list
		/// unchanged.
		/// </summary>
		protected virtual IEnumerable<Asset> PostFilter(IEnumerable<Asset> assetList)
		{
			return assetList;
		}

		/// <summary>
		/// Pushes the asset onto the shared ancestor stack and points _myOid at it. At the top
		/// level it also makes the asset the root. It then queries level+1, renders the results
		/// recursively, restores _rootoid and pops the stack. _myOid is left pointing at this
		/// asset. A null result, when no settings exist for that level, adds no rows.
		/// </summary>
		private void CreateChildRows(Asset asset, V1Controls.GridBody tableBody, int level, OidCollection stack)
		{
			stack.Add(asset.Oid);
			int stackPos = stack.Count - 1;
			Oid save = _rootoid;
			_myOid = asset.Oid;
			if (level == 0)
			{
				_rootoid = asset.Oid;
			}
			var result = ExecuteQuery(Settings.Query, MyOid,
									  RootOid,
									  level + 1);
			if (result != null)
			{
				CreateRows(result.Assets, asset, result.Assets, result.Query, tableBody, level + 1, stack, new List<GridGadgetRequest.NewRowSetting>());
			}
			_rootoid = save;
			stack.RemoveAt(stackPos);
		}

		/// <summary>
		/// Marks an expanded row for the client; subclasses may add more.
		/// </summary>
		protected virtual void ConfigureRowExpansion(V1Controls.GridRow row, Asset asset)
		{
			row.Attributes.Add("_v1_expanded","true");
		}

        internal void AddBeforeRowHandler(Action<Asset, V1Controls.GridRow> handler)
        {
            _beforeRowEvents.Add(handler);
        }

        internal void AddAfterRowHandler(Action<Asset, V1Controls.GridRow> handler)
        {
            _afterRowEvents.Add(handler);
        }

		protected V1Link CreateRow(AssetList toplevel, Asset parent, AssetList assets, Asset asset, int index,
								  V1Controls.GridBody tableBody, int level, IQuery2 query, OidCollection parents,
								  string newRowKey)
		{
			string rowID;
			V1Controls.GridRow row = tableBody.NewRow();

            foreach (var handler in _beforeRowEvents)
            {
                handler(asset, row);
            }

			Oid contextOid = ContextOidForAdd;
			// An unsaved row has no oid. Its key comes from the request or is generated, its
			// _v1_asset carries the add context instead, and pending updates are registered under
			// that key.
			if (asset.Oid.IsNull)
			{
				row.AddClass("changed");
				rowID = newRowKey ?? UniqueID();
				row.Attributes.Add("_v1_updater_new_key", rowID);
				row.Attributes.Add("_v1_updater_new_type", asset.AssetType.Token);
				row.Attributes.Add("_v1_asset", contextOid.Token);
			    RegisterPendingUpdates(asset, contextOid, rowID);
				
				// In an add-row-only render the pending updates sent by the client are interleaved
				// once per gadget, since the one-time script key includes the ID.
				if (GridGadgetRequest.AddRowOnly)
				{
					ScriptSite.Uses("V1.Gadgets.Updaters");
					ScriptSite.RegisterOneTimeScript("InterleavePendingUpdates " + ID, "V1.Gadgets.Updaters.InterleavePendingUpdates(#,#)",
                        ID, Parameters["PendingUpdates"]);
				}
				ScriptSite.RegisterScript("$id(#).key('bind', $.key.Enter, V1.Gadgets.Grid._NewRowEnter)", rowID);
				ScriptSite.RegisterScript("$id(#).key('bind', $.key.Escape, V1.Gadgets.Grid._NewRowEscape)", rowID);
			}
			else
			{
				// Saved rows get a generated row ID. Assets listed in _colorBloom are highlighted.
				rowID = UniqueID();
				row.Attributes.Add("_v1_asset", asset.Oid.Token);
			    if (_colorBloom.Contains(asset.Oid.Token))
			        row.AddClass("colorbloom");
			}
			row.ID = rowID;
			bool assetIsClosed = AssetIsClosed(asset);
			// Double-click editing needs an editable grid and a saved, open asset, and is not
			// offered in an add-row-only render.
			if (Editable && !assetIsClosed && !GridGadgetRequest.AddRowOnly && !asset.Oid.IsNull)
			{
				row.AddEventHandler("ondblclick", "V1.Gadgets.Grid.RowDoubleClick(event,this)");
			}
			bool rowInEditMode = IsRowInEditMode(asset, parents);
			if (rowInEditMode)
			{
				ScriptSite.RegisterScript("$id(#).key('bind', $.key.Enter, V1.Gadgets.Grid._EditableRowEnter)", rowID);
				ScriptSite.RegisterScript("$id(#).key('bind', $.key.Escape, V1.Gadgets.Grid._EditableRowEscape)", rowID);
			}
			AppendRowHref(row, asset, level, rowInEditMode);
			WireDragBehavior(parent, asset, row, assetIsClosed);
			row.AddClass("gg");
			row.AddClass(EasService.GetStateValueCssClass(asset));
			if (!string.IsNullOrEmpty(Settings.RowClass))
			{
				row.AddClass(Settings.RowClass);
			}
			if (DragableTypes.Any())
			{
				var cell = row.NewCell("gg");
                cell.AddClass("hasGrippy");
				if (IsAssetDraggable(asset) && !Helper.IsReadOnly(asset))
				{
				    cell.Attributes.Add("style", "text-align: center;");
					var grippyImage = new V1Svg(new IconModel("grippy-icon","","grippy"));
					cell.AddControl(grippyImage);
				}
			}
			if (CanAddDragTarget(asset))
			{
				AddDragTargetAttribute(row.Attributes);
			}
			V1Link expanderlink = null;
			// Rows with children get an expander holding both icons. The "hide" or "show" class
			// reflects the current state, and building one marks the grid as a tree grid.
			if (HasChildrenAssets(asset))
			{
				bool expanded = IsRowExpanded(parents, asset.Oid, level);
				string linkClass;
				if (expanded)
				{
					linkClass = "hide";
					ConfigureRowExpansion(row, asset);
				}
				else
				{
					linkClass = "show";
				}
				expanderlink = new V1Link(linkClass);

                expanderlink.Attributes.Add("_v1_expander", "true");
                var show = new V1Svg(new IconModel("circle-plus"));
			    var hide = new V1Svg(new IconModel("circle-minus"));
			    var span = new V1Span("indented icon align-middle");
			    span.AddControl(show);
			    span.AddControl(hide);

				expanderlink.AddControl(span);
				if (ExpandAll)
				{
					expanderlink.Attributes.Add("fetched", "done");
				}
				// The client expands the row by its row ID and the expander link's ID.
				expanderlink.HookEvent("click", "V1.Gadgets.Grid.DynamicExpand('" + rowID + "','" + expanderlink.ID + "');");
				_treegrid = true;
			}
			// Top-level rows report NULL as parent. Deeper rows use the first oid in parents, the
			// earliest one pushed, then fall back to the query's ParentOid and then its RootOid.
			string parentToken = "NULL";
			if (level > 0)
			{
				if (parents != null && parents.Count > 0)
				{
					parentToken = parents[0].ToString();
				}
				else if (query.ParentOid != null && !query.ParentOid.IsNull)
				{
					parentToken = query.ParentOid.Token;
				}
				else if (query.RootOid != null && !query.RootOid.IsNull)
				{
					parentToken = query.RootOid.Token;
				}
			}
			row.Attributes.Add("_v1_parent", parentToken);
			row.AddClass("nest-" + level);
			row.Attributes.Add("_v1_key", asset.Oid.Token);
			row.Attributes.Add("_v1_type", asset.AssetType.Token);
			row.Attributes.Add("data-trackingid", "grid-row");
			AddRowAttributes(row, parent, asset);

			if (HasMultiActions)
			{
				// The row checkbox is disabled while the row is being edited and for unsaved rows.
				var chk = new V1CheckBox(ScriptSite) { Enabled = (!rowInEditMode && !asset.Oid.IsNull) };
				chk.Attributes.Add("_v1_multiselect", asset.Oid.Token);
				chk.Attributes.Add("data-trackingid", "grid-row-select");
				chk.ClickHandler = "V1.Gadgets.Grid.MultiSelect.CheckboxClicked(event);";
			    var chkcell = row.NewCell("gg");
                chkcell.Attributes.Add("style", "text-align: center;");
				chkcell.AddControl(chk);
			}

			bool usedExpander = false;
		    // Icon columns render no cell of their own. Their index is remembered so that the next
		    // column draws the icon inside its cell: an icon column at index 2 places its icon in
		    // column 3. The initial MaxValue makes the match impossible until an icon column has
		    // been seen.
		    int iconColumnIndex = Int32.MaxValue;
            var ambit = new AssetAmbit(asset);
			DoForVisibleColumns((column, columnTerm, columnIndex) => {
                if (ColumnSelection.IsIconColumn(columnTerm))
                {
                    iconColumnIndex = columnIndex;
                    return;
                }
                V1Controls.GridCell cell = row.NewCell("gg");
				if (!column.IsCustom)
				{
					if (column.Name.Equals("ID"))
					{
						cell.AddClass("nowrap");
					}
					if (column.Name.Equals("Description"))
					{
						cell.AddClass("description");
					}
				}

				// Three per-asset visibility checks each leave a blank cell and end this column.
				// Such cells are never chosen to hold the expander.
				if (!column.IsVisible(ambit))
				{
					cell.Text = "&nbsp;";
					return;
				}
				if (!columnTerm.IsVisible(ambit))
				{
					cell.Text = "&nbsp;";
					return;
				}
				var cellargs = CreateCellArguments(assets, asset, index, rowID, contextOid, column, columnTerm, query, rowInEditMode);

				if (!column[asset.AssetType].IsVisible(ambit))
				{
					cell.Text = "&nbsp;";
					return;
				}
				
				// The first non-rank cell that reaches this point gets the tree slot, even when
				// expanderlink is null, so childless rows still receive indentation.
				if (!usedExpander && !ColumnSelection.IsRankColumn(columnTerm))
				{
					_treecells.Add(new TreeCell(cell, expanderlink));
					usedExpander = true;
					cell.AddClass("has-expander");
				}

			    IRenderable iconControl;
                if(columnIndex - 1 == iconColumnIndex && ColumnSelection.TryGetIconControl(ColumnSelection[columnIndex - 1], cellargs, out iconControl))
                {
                    cell.AddControl(iconControl);
                    cell.AddClass("has-icon");
                }

				// Columns whose term does not cover the asset's type stay blank. So do
				// non-editable columns on unsaved rows, which have no stored value to show.
				if (!columnTerm.AssetTypes.IncludesAncestorOrDescendantOf(asset.AssetType))
				{
					cell.Text = "&nbsp;";
				}
				else if (asset.Oid.IsNull && !columnTerm.IsEditable)
				{
					cell.Text = "&nbsp;";
				}
				else
				{
					LoadCellContents(cell, columnTerm, cellargs);

					if (ColumnSelection.IsRankColumn(columnTerm))
					{
						cell.AddClass(RankCellClass(asset.AssetType));
					}

					// Cell contents are wrapped in a "subtable" div after the rank class has been
					// applied.
					cell.WrapChildren(new V1Div("subtable"));
				}

				JustifyCell(cell, column);
			});


			// The action cell comes after all column cells, matching the header's last cell, and
			// the after-row handlers run once it is present. The expander is returned so
			// CreateRows can mark it fetched.
			AddActionCell(parent, asset, row, rowID, rowInEditMode);
			foreach (Action<Asset, V1Controls.GridRow> handler in _afterRowEvents)
            {
                handler(asset, row);
            }
			return expanderlink;
		}

        /// <summary>
        /// Returns a class name with a leading space. Rank cells are marked disabled when
        /// NotFlixRankBy is set and the row's type token differs from it.
        /// </summary>
        private string RankCellClass(IAssetType at)
        {
            return !String.IsNullOrEmpty(Settings.NotFlixRankBy) && at.Token != Settings.NotFlixRankBy ? " text-rank-disabled" : " text-rank-enabled";
        }

		protected virtual bool CanAddDragTarget(Asset asset)
		{
			return true;
		}

		/// <summary>
		/// Dragging needs a saved asset of a draggable type and is off during add-row-only and
		/// toggle-edit renders.
		/// </summary>
		protected bool IsAssetDraggable(Asset asset)
		{
			return !asset.Oid.IsNull && !GridGadgetRequest.AddRowOnly 
                && !GridGadgetRequest.ToggleEdit && DragableTypes.IncludesAncestorOrDescendantOf(asset.AssetType);
		}

		/// <summary>
		/// Read-only assets are not made drag sources. The closed marker is added only for assets
		/// of draggable types, so the drop logic can see it.
		/// </summary>
		protected virtual void WireDragBehavior(Asset parent, Asset asset, V1Controls.GridRow row, bool assetIsClosed)
		{
			if (IsAssetDraggable(asset))
			{
				if (!Helper.IsReadOnly(asset))
				{
					row.AddClass("draggable");
					row.Attributes.Add("dragsource", "V1.Gadgets.Grid.DragSource(this)");
				}

				if (assetIsClosed)
				{
					row.Attributes.Add("_v1_closed", "true");
				}
			}
		}

		/// <summary>
		/// Hook for subclasses to add attributes from the parent and the asset. The base adds none.
		/// </summary>
		protected virtual void AddRowAttributes(V1Controls.GridRow row, Asset parent, Asset asset)
		{
		}

		/// <summary>
		/// Builds the path the request uses for edit mode: the row's own token first, then its
		/// ancestors from nearest to outermost. With parents [A, B] and row C the path is [C, B,
		/// A]. During a row expansion the path is the row token plus the expanding row's key. A
		/// single-row toggle-edit request puts every row in edit mode.
		/// </summary>
		protected bool IsRowInEditMode(Asset asset, OidCollection parents)
		{
			string[] path;

			if (GridGadgetRequest.IsExpandingRow)
			{
				path = new[] { asset.Oid.Token, GridGadgetRequest.ExpandingRowKey };
			}
			else
			{
				var elements = new OidCollection(parents);
				elements.Add(asset.Oid);
				elements.Reverse();
				path = new string[elements.Count];
				for (int i = 0; i < elements.Count; i++)
				{
					path[i] = elements[i].Token;
				}
			}

			return ((GridGadgetRequest.RowOnly && GridGadgetRequest.ToggleEdit) || GridGadgetRequest.RowIsInEditMode(path));
		}

		/// <summary>
		/// The href lets the client re-request this one row. RootID falls back to the row's own oid
		/// when there is no root, and ToggleEdit is sent in lower case.
		/// </summary>
		private void AppendRowHref(V1Controls.GridRow row, Asset asset, int level, bool rowIsInEditMode)
		{
			bool toggleEdit = rowIsInEditMode
							  || (GridGadgetRequest.RowOnly && GridGadgetRequest.ToggleEdit);
			IDictionary path = new ListDictionary
				{
					{"gadget", GadgetPath},
					{"RootID", RootOid.IsNull ? asset.Oid.Token : RootOid.Token},
					{"Oid", asset.Oid.Token},
					{"GadgetID", ID},
					{"ToggleEdit", toggleEdit.ToString().ToLowerInvariant()}
				};

			row.Attributes.Add("href", UrlResolver.GadgetPath(path));
		}

		/// <summary>
		/// Unsaved assets are never closed. A type without an AssetState definition also counts as
		/// open.
		/// </summary>
		protected static bool AssetIsClosed(Asset asset)
		{
			if (IsNewAsset(asset))
			{
				return false;
			}

			var attrDef = (IAttributeDefinition)asset.AssetType["AssetState"];
			return attrDef != null && asset.GetAttribute(attrDef).Value.Equals(AssetState.Closed);
		}

		private static bool IsNewAsset(Asset asset)
		{
			return asset.Oid.IsNull;
		}

		/// <summary>
		/// A failing column renders its exception inside its own cell, so the rest of the row still
		/// builds.
		/// </summary>
		private void LoadCellContents(V1Controls.ICompositeRenderable cell, ColumnTerm ctb, CellArguments args)
		{
			try
			{
				cell.AddControl(ctb.GetCellContents(args));
			}
			catch (Exception ex)
			{
				cell.AddControl(GetExceptionRenderer(ex));
			}
		}

		private static void JustifyCell(V1Controls.V1ControlRenderer cell, IColumnManagerColumn column)
		{
			// Only Left and Right produce an align attribute here; other justify options add
			// nothing at this point.
			switch (column.Justify)
			{
				case ColumnManager.JustifyOption.Left:
				case ColumnManager.JustifyOption.Right:
					cell.Attributes.Add("align", column.Justify.ToString().ToLowerInvariant());
					break;
			}
		}

		/// <summary>
		/// A row in edit mode gets Save and Cancel for the edit, and a new or add-only row gets
		/// Save and Cancel for the new asset. Any other row gets the configured actions menu.
		/// </summary>
		private void AddActionCell(Asset parent, Asset asset, V1Controls.GridRow row, string rowID,
								   bool rowInEditMode)
		{
			var cell = row.NewCell("gg");
			cell.Attributes.Add("align", "right");
            cell.Attributes.Add("style", "text-align: right;");
			if (rowInEditMode)
			{
				var menu = new FluffyActionMenu(ScriptSite) { MenuType = FluffyActionMenu.MenuTypeList.RowMenu, MenuButtonType = Controls.ButtonClass.ButtonType.gridrow };
				menu.AddAction(new SaveEditableRowAction(Localizer.Resolve("Link'Save"), true, true, rowID));
				menu.AddAction(new CancelEditableRowAction(Localizer.Resolve("Link'Cancel"), true, false, rowID));
				cell.AddControl(menu);
			}
			else if (GridGadgetRequest.AddRowOnly || asset.Oid.IsNull)
			{
				var menu = new FluffyActionMenu(ScriptSite) { MenuType = FluffyActionMenu.MenuTypeList.RowMenu, MenuButtonType = Controls.ButtonClass.ButtonType.gridrow };
				menu.AddAction(new SaveNewAssetRowAction(Localizer.Resolve("Link'Save"), true, true, rowID));
				menu.AddAction(new CancelNewAssetRowAction(Localizer.Resolve("Link'Cancel"), true, false, rowID));
				cell.AddControl(menu);
			}
			else
			{
				AddActions(parent, asset, cell);
			}
		}

		protected virtual void AddActions(Asset parent, Asset asset, V1Controls.V1ControlRenderer cell)
		{
			// Without configured links the action cell holds only a non-breaking space.
			if (Settings.Links.Value != null)
			{
				var toolbox = new FluffyActionMenuBuilder(Settings.Links,
													asset,
													ScriptSite,
													ID,
													FilterBubbleContext.Oids,
													ContextOid,
													null,
													null,
													MenuExtender) { MenuButtonType = ActionsButtonType };
				cell.AddControl(toolbox.Root);
			}
			else
			{
				cell.AddControl("&nbsp;");
			}
		}

		/// <summary>
		/// Created once per gadget. NeededOperationSelection also uses it, so each query selects
		/// the attributes the extenders need.
		/// </summary>
		private IMenuExtender MenuExtender
		{
			get
			{
				return _menuExtender ?? (_menuExtender = GetMenuExtender());
			}
		}
		/// <summary>
		/// The aggregator is always returned. It is empty unless ShouldApplyMenuExtenders holds, in
		/// which case the notify and generate-idea extenders are added.
		/// </summary>
		private AggregatingMenuExtender GetMenuExtender()
		{
			var menuExtender = new AggregatingMenuExtender();
			if (ShouldApplyMenuExtenders())
			{
				menuExtender.Add(new NotifyMenuExtender());
				menuExtender.Add(new GenerateIdeaFromStoryMenuExtender());
			}
			return menuExtender;
		}

		/// <summary>
		/// Requires a non-null context oid, and that the ContextOid setting is empty or does not
		/// mention "AssetContext".
		/// </summary>
		private bool ShouldApplyMenuExtenders()
		{
			return !ContextOid.IsNull && (string.IsNullOrEmpty(Settings.ContextOid) || !Settings.ContextOid.Contains("AssetContext"));
		}

		/// <summary>
		/// Checks in order: a non-editable grid, never-editable, always-editable, a single-row
		/// toggle-edit request (editable unless the column has a custom rich-text attribute), and
		/// finally the column's stored Editable flag, which must be set and true.
		/// </summary>
		private bool IsEditable(IColumnManagerColumn column)
		{
			if (!Editable)
			{
				return false;
			}

			if (column.IsNeverEditable)
			{
				return false;
			}

			if (column.IsAlwaysEditable)
			{
				return true;
			}

			if (GridGadgetRequest.RowOnly && GridGadgetRequest.ToggleEdit)
			{
				if (column[ColumnAssetTypes].HasCustomRichTextAttribute())
				{
					return false;
				}
				return true;
			}

			var editable = new DB.Bit(Settings.NewLayout.Columns[column.Name].Editable);
			return editable.HasValueAndIsTrue;
		}

		/// <summary>
		/// Needs a sortable grid and a sortable column type. A missing per-column Sortable setting
		/// counts as sortable.
		/// </summary>
		private bool CanSort(IColumnManagerColumn column)
		{
			if (!IsSortable)
			{
				return false;
			}

			if (!column.IsSortable)
			{
				return false;
			}

			var sortable = new DB.Bit(Settings.NewLayout.Columns[column.Name].Sortable);
			return sortable.IsNull || sortable.ToBoolean();
		}

		/// <summary>
		/// A column counts as sorted when it has a direction and either no major sort is configured
		/// or it is the major-sort column.
		/// </summary>
		private bool IsMajorSort(IColumnManagerColumn column, ColumnSelection.ColumnSort sortDirection)
		{
			return sortDirection != ColumnSelection.ColumnSort.None && (string.IsNullOrEmpty(Settings.MajorSort) || column.Name == Settings.MajorSort);
		}

		private bool IsColumnEditable(bool rowInEditMode, IColumnManagerColumn column)
		{
			return CanColumnBeEditable(column) && (rowInEditMode || IsEditable(column));
		}
		private bool CanColumnBeEditable(IColumnManagerColumn column)
		{
			return Editable && !column.IsNeverEditable && !column[ColumnAssetTypes].HasCustomRichTextAttribute();
		}

		private CellArguments CreateCellArguments(AssetList assets, Asset asset, int index, string rowKey,
												  Oid contextOid,
												  IColumnManagerColumn column, ColumnTerm columnTerm,
												  IQuery2 query, bool rowInEditMode)
		{
			bool canColumnBeEditable = CanColumnBeEditable(column);
			bool isColumnEditable = IsColumnEditable(rowInEditMode, column);

			ColumnSelection.ColumnSort sortOrder = columnTerm.GetSort(query);
			// For the major-sort column a stored SortOrder overrides the query's direction, and a
			// still-unsorted result is treated as ascending. This is the same outcome the header
			// reaches.
			if (column.Name == Settings.MajorSort)
			{
				if (Settings.SortOrder != null)
				{
					sortOrder = (ColumnSelection.ColumnSort)Enum.Parse(typeof(ColumnSelection.ColumnSort), Settings.SortOrder);
				}
				if (sortOrder == ColumnSelection.ColumnSort.None)
				{
					sortOrder = ColumnSelection.ColumnSort.Ascending;
				}
			}

			var args = new CellArguments(assets, asset, index)
			{
				RowKey = asset.Oid.Token,
				Gadget = this,
				Query = query,
				IsSorted = IsMajorSort(column, sortOrder),
				IsSortedAscending = (sortOrder == ColumnSelection.ColumnSort.Ascending)
			};



			// Unsaved rows render in Add mode for columns that can be editable, with their pending
			// values looked up by context and row key. Saved rows use Edit only when the column
			// can be editable and is editable for this row.
			if (GridGadgetRequest.AddRowOnly || asset.Oid.IsNull)
			{
				args.ControlMode = canColumnBeEditable ? ControlMode.Add : ControlMode.View;
				args.PendingUpdates = PendingUpdatesController.GetPendingUpdatesForNewRow(contextOid.Token, rowKey);
			}
			else
			{
				args.ControlMode = canColumnBeEditable && isColumnEditable ? ControlMode.Edit : ControlMode.View;
			}
			// The bubble context oids and the logged-in member are passed as context to the cell
			// controls.
			foreach (Oid oid in FilterBubbleContext.Oids)
			{
				args.Context.Add(oid);
			}
			args.Context.Add(Global.Services.LoggedIn);
			return args;
		}

		/// <summary>
		/// A row has children either when they came back with the asset or when the child-count
		/// attribute mapped for its type has any values.
		/// </summary>
		protected bool HasChildrenAssets(Asset asset)
		{
			if (asset.Children != null && asset.Children.Count > 0)
			{
				return true;
			}
			IAttributeDefinition def;
			if (_childCountDefMap.TryGetValue(asset.AssetType, out def))
			{
				IAttribute attribute = asset.GetAttribute(def);
				return attribute != null && attribute.Values.Count > 0;
			}
			return false;
		}

		/// <summary>
		/// Builds the whole query tree at once so children arrive on the assets. Every sub-query
		/// selects the attributes it needs, and only the root gets paging.
		/// </summary>
		protected QueryResult ExecuteQueryForExpandAll(IQuerySettings settings)
		{
			IQuery2 query = QuerySettingsBuilder.BuildQuery(settings, LicensedColumnTerms.GetAttributeSelection().Token);
			LoadFilterContextFromParameters(query.FilterContext);
			
			for (IQuery2 subquery = query;
				 subquery != null;
                 subquery = subquery.SubQuery)
			{
				SelectNeededAttributes(subquery);
			}
			return InternalExecuteRootLevelQuery(query);
		}

		/// <summary>
		/// Returns null when no settings exist for the level. Levels other than 0 are fetched
		/// without paging, since child rows are not paged.
		/// </summary>
		protected QueryResult ExecuteQuery(IQuerySettings settings, Oid myoid, Oid rootoid, int level)
		{
			IQuery2 query = GetQuery(settings,
									 myoid,
									 rootoid,
									 level);
			if (query == null)
			{
				return null;
			}
			LoadFilterContextFromParameters(query.FilterContext);

			if (level != 0)
				return InternalExecuteNotRootLevelQuery(query);

			return InternalExecuteRootLevelQuery(query);
		}

		private void LoadFilterContextFromParameters(FilterContext context)
		{
			foreach (DictionaryEntry entry in Parameters)
			{
				string name = (string)entry.Key;
				// Every parameter whose name starts with '$' is copied into the query's filter
				// context under the same name.
				if (name[0] == '$') // Filters in v1 have a dollar sign as the first 
				// character of their name to avoid name conflicts.
				{
					context[name] = entry.Value;
				}
			}
		}

		/// <summary>
		/// Returns only the row at the start of the current page. The fixed start and size set
		/// first are replaced by ApplyPagingToQuery whenever the grid is pageable.
		/// </summary>
		private QueryResult ExecuteQueryForFirstRowOnPage(IQuerySettings settings)
		{
			IQuery2 query = QuerySettingsBuilder.BuildQuery(settings, LicensedColumnTerms.GetAttributeSelection().Token);
			AppendChildCount(settings, query, RootOid, 0);
			SelectNeededAttributes(query);
			LoadFilterContextFromParameters(query.FilterContext);
			ApplyPagingToFirstItemQuery(query);
			return Global.ServicesFrontEnd.Retrieve(query, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys);
		}

		/// <summary>
		/// Queries just the given oid with the grid's selection and sort. Only the filter
		/// applicators that change the context are applied, so the row can be refreshed even if
		/// other filters would exclude it.
		/// </summary>
		protected QueryResult ExecuteQueryForSingleRow(IQuerySettings settings, Oid myoid, Oid rootoid, int level)
		{
			IQuery2 query = new Query2(myoid);
			query.Selection = LicensedColumnTerms.GetAttributeSelection();
			query.OrderBy = OrderBy.FromToken(settings.OrderByToken, Global.MetaModel);

			FilterApplicatorCollection queryFilterApplicators = QuerySettingsBuilder.QueryFilterApplicators(settings);
			foreach (IFilterApplicator filterApplicator in queryFilterApplicators)
			{
				if (filterApplicator.MutatesContext)
				{
					filterApplicator.ModifyQuery(query);
				}
			}
			AppendChildCount(settings, query, rootoid, level);
			SelectNeededAttributes(query);
			LoadFilterContextFromParameters(query.FilterContext);
			return Global.ServicesFrontEnd.Retrieve(query, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys);
		}

		/// <summary>
		/// When UseValidValuesFilterFor is set, the attribute's valid-values filter is added to the
		/// query. It is evaluated against the context asset, or against a blank asset of the
		/// attribute's type when there is no context.
		/// </summary>
		private void ApplyUseValidValues(IQuery2 query)
		{
			string attrToken = Settings.UseValidValuesFilterFor;
			if (string.IsNullOrEmpty(attrToken))
				return;

			IAttributeDefinition attr = Global.MetaModel.GetAttributeDefinition(attrToken);
			Asset asset;
			if (ContextOid.IsNull)
			{
				asset = new StandardAsset(attr.AssetType);
			}
			else
			{
				AttributeSelection neededAtts = ValidValuesHelper.GetValidValuesNeededAttributes(attr);
				asset = neededAtts.Count > 0 ? Global.ServicesFrontEnd.Retrieve(ContextOid, neededAtts) : new StandardAsset(ContextOid);
			}
			string validFilter = ValidValuesHelper.GetValidValuesFilter2(asset, attr);
			if (!string.IsNullOrEmpty(validFilter))
			{
				query.Filter2.FromToken(validFilter, attr.RelatedAssetType);
			}
		}
		/// <summary>
		/// Child levels get valid-values and find-text filtering but no paging.
		/// </summary>
		private QueryResult InternalExecuteNotRootLevelQuery(IQuery2 query)
		{
			ApplyUseValidValues(query);
			ApplyFindTextToQuery(query);
			return Global.ServicesFrontEnd.Retrieve(query, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys);
		}
		private QueryResult InternalExecuteRootLevelQuery(IQuery2 query)
		{
			ApplyUseValidValues(query);
			ApplyFindTextToQuery(query);
			return ExecuteRootQueryConsideringPaging(query);
		}

		/// <summary>
		/// An empty result drops the Page parameter and resets the start to 0, so later pages begin
		/// at the top.
		/// </summary>
		protected QueryResult ExecuteRootQueryConsideringPaging(IQuery2 query)
		{
			ApplyPagingToQuery(query);
			QueryResult result = Global.ServicesFrontEnd.Retrieve(query,
																  ServicesFrontEnd.RetrieveOptions.FlattenDefinitions |
																  ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys);
			if (result.TotalAvailable == 0)
			{
				Parameters.Remove("Page");
				result.Query.Paging.Start = 0;
			}


			// Re-query while Start lies past TotalAvailable, e.g. after rows were deleted. The
			// page is pulled back to the last one that has rows: with 30 rows and a page size of
			// 25, Page becomes (30-1)/25 = 1 and Start becomes 25. When Start equals
			// TotalAvailable exactly, the loop also runs, since that page would be empty.
			while (result.TotalAvailable > 0 && query.Paging.Start >= result.TotalAvailable)
			{
				Parameters["Page"] = (result.TotalAvailable - 1)/query.Paging.Size;
				ApplyPagingToQuery(query);
				result = Global.ServicesFrontEnd.Retrieve(query,
														  ServicesFrontEnd.RetrieveOptions.FlattenDefinitions |
														  ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys);
			}

			// FirstRowIndex is set from the final result, after any re-query.
			SetFirstRowIndexInParameters(result);

			return result;
		}

		private void ApplyPagingToFirstItemQuery(IQuery2 query)
		{
			query.Paging.Start = 0;
			query.Paging.Size = 1;
			ApplyPagingToQuery(query, 0, 1);
		}

		private void ApplyPagingToPreviousAssetQuery(IQuery2 query)
		{
			ApplyPagingToQuery(query, -1, 1);
		}

		/// <summary>
		/// For ascending or unsorted queries this is the start; for descending ones it counts from
		/// the end. With 30 rows, a start of 25 and a descending sort, the index is 30-25-1 = 4.
		/// </summary>
		private void SetFirstRowIndexInParameters(QueryResult result)
		{
			Parameters["FirstRowIndex"] = (result.Query.OrderBy.Count == 0 || result.Query.OrderBy[0].Direction == Order.Ascending) ? result.Query.Paging.Start : result.TotalAvailable - result.Query.Paging.Start - 1;
		}
		/// <summary>
		/// Does nothing for a non-pageable gadget. Start is page*pagesize plus the adjustment, and
		/// size is the smaller of the page size and the cap. With page 2, 25 rows per page, an
		/// adjustment of -1 and a cap of 1, the query reads one row at index 49.
		/// </summary>
		private void ApplyPagingToQuery(IQuery2 query, int adjustment, int maxPageSize)
		{
			if (Pageable)
			{
				int page = 0;
				if (Parameters["Page"] != null)
				{
					page = (int)Parameters["Page"];
				}
				int pagesize = DefaultPageSize;
				if (!string.IsNullOrEmpty(Settings.PageSize))
				{
					Int32.TryParse(Settings.PageSize, out pagesize);
				}
				query.Paging.Start = page*pagesize + adjustment;
				query.Paging.Size = Math.Min(pagesize, maxPageSize);
				query.NeedTotal = true;
			}
		}

		private void ApplyPagingToQuery(IQuery2 query)
		{
			ApplyPagingToQuery(query, 0, MaxPageSize);
		}

		protected virtual void ApplyFindTextToQuery(IQuery2 query) { }

		/// <summary>
		/// Picks the settings tier for the level. A tier with a parent relation is anchored at the
		/// root and, when the level lies deeper than the tier, filtered to MyOid as parent; the
		/// relation is selected so CreateRows can check it. Other tiers are rooted at MyOid and
		/// select a child count.
		/// </summary>
		private IQuery2 GetQuery(IQuerySettings settings, Oid myoid, Oid rootoid, int level)
		{
			bool matches;
			var which = FindSettingsForLevel(settings, level, out matches);
			if (which == null)
			{
				return null;
			}

			IQuery2 query = QuerySettingsBuilder.BuildIntermediateQuery(which,
																		LicensedColumnTerms.GetAttributeSelection().Token,
																		QuerySettingsBuilder.Reason.FullQuery |
																		QuerySettingsBuilder.Reason.TopLevelQueryOnly);
			if (query == null)
			{
				return null;
			}
			if (which.ParentRelationToken != null)
			{
				query.RootOid = rootoid;
				if (!matches)
				{
					query.ParentOid = myoid;
				}
				query.Selection.Add(query.ParentRelation);
			}
			else
			{
				query.RootOid = myoid;
				AppendChildCount(settings, query, rootoid, level);
			}
			SelectNeededAttributes(query);
			return query;
		}

		/// <summary>
		/// Flattens the column selection once and keeps only globally visible terms. Their
		/// attribute selection feeds every query this gadget builds.
		/// </summary>
		protected ColumnSelection LicensedColumnTerms
		{
			get
			{
				if (_licensedterms == null)
				{
					_licensedterms = new ColumnSelection();
					ColumnSelection columnselection = ColumnSelection.Flatten();
				    
					foreach (ColumnTerm t in columnselection)
					{
						if (t.IsVisible(Ambit.Global))
						{
							_licensedterms.Add(t);
						}
					}
				}
				return _licensedterms;
			}
		}

		/// <summary>
		/// Derives the attribute that counts a row's children. When the child tier matched exactly
		/// and has a parent relation, the reciprocal of that relation is used; otherwise the tier's
		/// relation is used. For relation R, child subtype T and filters F1 and F2, the token is
		/// "R:T[(F1);(F2)]". The attribute is selected only if the meta model accepts the token,
		/// and it is then mapped for every concrete type of the query.
		/// </summary>
		private void AppendChildCount(IQuerySettings topsettings, IQuery2 q, Oid rootOid, int currentlevel)
		{
			bool droveRecursion;
			IQuerySettings childSettings =
				FindSettingsForLevel(topsettings, currentlevel + 1, out droveRecursion);
			if (childSettings == null) return;

			IAttributeDefinition relation = null;
			IAttributeDefinition rootRelation = null;
			if (!droveRecursion && childSettings.ParentRelationToken != null)
			{
				relation = Global.MetaModel.GetAttributeDefinition(childSettings.ParentRelationToken).ReciprocalRelation;

				if (childSettings.RelationToken != null)
				{
					rootRelation = Global.MetaModel.GetAttributeDefinition(childSettings.RelationToken).ReciprocalRelation;
				}
			}
			else if (childSettings.RelationToken != null)
			{
				relation = Global.MetaModel.GetAttributeDefinition(childSettings.RelationToken);
			}

			if (relation == null)
			{
				return;
			}

			IQuery2 childQuery = QuerySettingsBuilder.BuildIntermediateQuery(childSettings,
																		string.Empty,
																		QuerySettingsBuilder.Reason.FilterInfo);
			if (childQuery == null) return;

			ApplyUseValidValues(childQuery);
			string countToken = relation.Token;
			if (childQuery.AssetType.Is(relation.RelatedAssetType) &&
				!ReferenceEquals(childQuery.AssetType, relation.RelatedAssetType))
			{
				// The subtype is added only when the child query's type is a proper subtype of the
				// relation's target.
				countToken = countToken + ":" + childQuery.AssetType.Token;
			}
			string subValue = childQuery.Filter.Token2;
			string valueFilter2 = childQuery.Filter2.Token;
			string finalFilterToken = null;
			if (!string.IsNullOrEmpty(subValue))
			{
				finalFilterToken = "(" + subValue + ")";
			}
			if (!string.IsNullOrEmpty(valueFilter2))
			{
				if (!string.IsNullOrEmpty(finalFilterToken))
				{
					finalFilterToken += ";";
				}
				finalFilterToken = finalFilterToken + "(" + valueFilter2 + ")";
			}
			finalFilterToken = IncludeChildrenWithRelationToRoot(rootOid, rootRelation, finalFilterToken);
			if (!string.IsNullOrEmpty(finalFilterToken))
			{
				countToken = countToken + "[" + finalFilterToken + "]";
			}

			IAttributeDefinition countdef;
			if (Global.MetaModel.TryGetAttributeDefinition(countToken, out countdef))
			{
				if (!q.Selection.Contains(countdef))
				{
					q.Selection.Add(countdef);
				}
				foreach (IAssetType type in q.AssetType.ConcreteAssetTypes)
				{
					_childCountDefMap[type] = countdef;
				}
			}
		}

		/// <summary>
		/// Restricts the count to children related to the current root, when the root is of the
		/// related type. This appends ";Name='token'" to the filter, even when the filter was
		/// empty.
		/// </summary>
		private static string IncludeChildrenWithRelationToRoot(Oid rootOid, IAttributeDefinition rootRelation,
																string finalFilterToken)
		{
			if (rootRelation != null && rootOid != null && rootOid.AssetType.Is(rootRelation.RelatedAssetType))
			{
				finalFilterToken = finalFilterToken + String.Format(";{0}='{1}'", rootRelation.Name, rootOid.Token);
			}
			return finalFilterToken;
		}

		/// <summary>
		/// Steps down first sub-queries until it reaches the requested tier, which is then marked
		/// matched. A recursive tier is returned unmatched, since it serves all deeper levels. With
		/// tiers T0, T1 and T2, where T1 is recursive, level 3 returns T1 unmatched. A negative
		/// level, or running out of sub-queries, gives null.
		/// </summary>
		private static IQuerySettings FindSettingsForLevel(IQuerySettings settings, int which, out bool matched)
		{
			matched = false;
			if (which < 0)
			{
				return null;
			}
			var tier = 0;
			while (true)
			{
				if (tier == which)
				{
					matched = true;
					return settings;
				}
				if (IsRecursive(settings))
				{
					return settings;
				}
				if (!settings.SubQueries.Any())
				{
					return null;
				}
				settings = settings.SubQueries.First();
				tier++;
			}
		}

		private static bool IsRecursive(IQuerySettings settings)
		{
			return settings.ParentRelationToken != null || settings.TreeToken != null;
		}

		/// <summary>
		/// Runs the helpers in a fixed order. The valid-values helper looks only at the relations
		/// already selected when it runs.
		/// </summary>
		protected virtual void SelectNeededAttributes(IQuery2 query)
		{
			query.Selection.Add(query.AssetType.ScopeRelation);
			SelectNeededAttributesForGrid(query);
			SelectNeededAttributesForValidValues(query);
			SelectNeededAttributesForOperations(query);
			SelectNeededAttributesForControls(query);
		}

		private void SelectNeededAttributesForControls(IQuery2 q)
		{
			foreach (ColumnTerm column in LicensedColumnTerms)
			{
				q.Selection.Add(column.GetNeededAttributes(Global.ControlManager));
				column.ModifyQuery(q);
			}
		}

		/// <summary>
		/// Adds AssetState when the type has it, lets the effective-asset-state service add its own
		/// attributes, then repeats for the sub-query and each group query.
		/// </summary>
		private void SelectNeededAttributesForGrid(IQuery2 q)
		{
			var neededFields = new AttributeSelection();
			
			IAttributeDefinition attrDef;
			if (q.AssetType.TryGetAttributeDefinition("AssetState", out attrDef))
				neededFields.Add(attrDef);

			EasService.QueryStateIfPossiblyAvailable(q);

			foreach (IAttributeDefinition item in neededFields)
			{
				if (!q.Selection.Contains(item))
				{
					q.Selection.Add(item);
				}
			}
			if (q.SubQuery != null)
			{
				SelectNeededAttributesForGrid(q.SubQuery);
			}
			foreach (IQuery2 subq in q.GroupQueries)
			{
				SelectNeededAttributesForGrid(subq);
			}
		}
		private void SelectNeededAttributesForValidValues(IQuery2 q)
		{
			AttributeSelection validValuesSelection = NeededValidValuesSelection(q.Selection);
			foreach (IAttributeDefinition item in validValuesSelection)
			{
				if (!q.Selection.Contains(item))
				{
					q.Selection.Add(item);
				}
			}
			if (q.SubQuery != null)
			{
				SelectNeededAttributesForValidValues(q.SubQuery);
			}
			foreach (IQuery2 subq in q.GroupQueries)
			{
				SelectNeededAttributesForValidValues(subq);
			}
		}

		private void SelectNeededAttributesForOperations(IQuery2 q)
		{
			AttributeSelection operationSel = NeededOperationSelection(q.AssetType);
			foreach (IAttributeDefinition item in operationSel)
			{
				if (!q.Selection.Contains(item))
				{
					q.Selection.Add(item);
				}
			}
			if (q.SubQuery != null)
			{
				SelectNeededAttributesForValidValues(q.SubQuery);
			}
			foreach (IQuery2 subq in q.GroupQueries)
			{
				SelectNeededAttributesForValidValues(subq);
			}
		}

		/// <summary>
		/// Only relation attributes contribute; their valid-values dependencies are merged into one
		/// selection.
		/// </summary>
		private AttributeSelection NeededValidValuesSelection(AttributeSelection queryselection)
		{
			AttributeSelection validValuesSelection = new AttributeSelection();
			foreach (IAttributeDefinition attr in queryselection)
			{
				if (attr.AttributeType == AttributeType.Relation)
				{
					AttributeSelection newSel = ValidValuesHelper.GetValidValuesNeededAttributes(attr);
					validValuesSelection = AttributeSelection.Merge(validValuesSelection, newSel);
				}
			}
			return validValuesSelection;
		}

		/// <summary>
		/// Covers everything the row menus and checks read: attributes needed by the links and by
		/// the menu extenders, the important-fields and required-at-close attributes, and the
		/// read-only and deletable attributes when the type provides them. Exceptions while reading
		/// those two are ignored.
		/// </summary>
		protected virtual AttributeSelection NeededOperationSelection(IAssetType tgt)
		{
			AttributeSelection sel = FluffyActionMenuBuilder.NeededAttributes(Settings.Links, tgt);
		    // The selection for the menu extenders is merged with the one for Settings.Links.
		    sel = AttributeSelection.Merge(sel, FluffyActionMenuBuilder.NeededAttributes(MenuExtender, tgt));

			sel.Add(Helper.ImportantFieldsAttribute(tgt));
			sel.Add(Helper.RequiredAtCloseAttribute(tgt));

			try
			{
				IAttributeDefinition readOnly = tgt.ReadOnlyAttribute;
				if (readOnly != null && !sel.Contains(readOnly))
				{
					sel.Add(readOnly);
				}
			}
			catch
			{
				//Do Nothing
			}

			try
			{
				IAttributeDefinition deletable = tgt.DeletableAttribute;
				if (deletable != null && !sel.Contains(deletable))
				{
					sel.Add(deletable);
				}
			}
			catch
			{
				//Do Nothing
			}

			return sel;
		}

        /// <summary>
        /// Returns a lookup that reads a new row's pending value for an attribute and coerces the
        /// stored raw value to that attribute's type.
        /// </summary>
        private Func<IAttributeDefinition, Asset, object> LookupPendingUpdate(Oid contextOid, string newKey)
        {
            return (attdef, asset) =>
                       {
                           var rawval = PendingUpdatesController.GetPendingUpdate(contextOid.Token, newKey, attdef.Token);
                           return attdef.Coerce(rawval);
                       };
        }

        /// <summary>
        /// Seeds a new row's pending updates from the filter bubble, without overwriting anything
        /// already pending for that row. Multi-value relations store each oid as a token entry
        /// flagged added and selected. Single values are stored only when the asset has no value of
        /// its own. A name is then filled in from "UnsavedAsset'" plus the type token unless one is
        /// already pending.
        /// </summary>
        private void RegisterPendingUpdates(Asset newRowAsset, Oid contextOid, string newKey)
        {
            IAssetType newRowAssetType = newRowAsset.AssetType;

            FilterBubbleContext.ApplyAttributesFromBubble(newRowAsset, contextOid, LookupPendingUpdate(contextOid, newKey),
                                                              (relatedDef, bubbleValue) =>
                                                                  {
                                                                      if (!HasPendingUpdate(contextOid, newKey, relatedDef))
                                                                      {
                                                                          if(relatedDef.IsMultivalue)
                                                                          {
                                                                              var val = bubbleValue;
                                                                              var pendingUpdates = new List<IDictionary<string, object>>();

                                                                              if (bubbleValue is Oid)
                                                                              {
                                                                                  val = ((Oid)bubbleValue).Token; // store it as a string
                                                                                  pendingUpdates.Add( new Dictionary<string, object>()
                                                                                  {
                                                                                    {"value", val}, {"added", true}, {"removed" , false}, {"selected", true}
                                                                                  });
                                                                              }
                                                                              

                                                                              if(bubbleValue is ICollection)
                                                                              {
                                                                                  var collection = (ICollection) bubbleValue;

                                                                                  foreach( var collectionItem in collection)
                                                                                  {
                                                                                      string collectionItemStr = null;

                                                                                      if (collectionItem is Oid)
                                                                                      {
                                                                                          collectionItemStr = ((Oid)collectionItem).Token;
                                                                                      }
                                                                                      else
                                                                                      {
                                                                                          collectionItemStr = collectionItem.ToString();
                                                                                      }

                                                                                      pendingUpdates.Add(new Dictionary<string, object>()
                                                                                      {
                                                                                        {"value", collectionItemStr}, {"added", true}, {"removed" , false}, {"selected", true}
                                                                                        });
                                                                                  }
                                                                              }

                                                                              if(!pendingUpdates.IsEmpty())
                                                                                SetPendingMultiUpdate(contextOid, newKey, newRowAssetType, relatedDef, pendingUpdates);
                                                                          } else 
                                                                          {
                                                                              object current;
                                                                              if (!newRowAsset.TryGetAttributeValue(relatedDef, out current))
                                                                                  SetPendingUpdate(contextOid, newKey, newRowAssetType, relatedDef, bubbleValue);
                                                                          }
                                                                      }
                                                                  });

            if (!HasPendingUpdate(contextOid, newKey, newRowAssetType.NameAttribute))
            {
                string newText = Localizer.Resolve("UnsavedAsset'" + newRowAssetType.Token);
                SetPendingUpdate(contextOid, newKey, newRowAssetType.NameAttribute, newText);
            }
        }

        internal override IDictionary PendingUpdates
        {
            get { return PendingUpdatesController.PendingUpdates; }
        }
        /// <summary>
        /// Created once from Parameters. All pending-update reads and writes, including the
        /// PendingUpdates property, go through this one controller.
        /// </summary>
        private PendingUpdatesController PendingUpdatesController
        {
            get
            {
                if (_pendingUpdatesController == null)
                {
                    _pendingUpdatesController = new PendingUpdatesController(Parameters);
                }

                return _pendingUpdatesController;
            }
        }
		private void SetPendingUpdate(Oid oid, IAttributeDefinition def, object value)
		{
			PendingUpdatesController.SetPendingUpdate(oid.Token, oid, def.Token, value);
		}

        private string GetPendingUpdate(Oid oid, IAttributeDefinition def)
        {
            return PendingUpdatesController.GetPendingUpdate(oid.Token, def.Token);
        }

        private void ClearPendingUpdates(Oid oid)
        {
            PendingUpdatesController.ClearPendingUpdates(oid.Token);
        }

        private void SetPendingUpdate(Oid oid, string newKey, IAssetType assetType, IAttributeDefinition def, object value)
        {
            PendingUpdatesController.SetPendingUpdate(oid.Token, oid, newKey, assetType.Token, null, def.Token, value);
        }

        private void SetPendingUpdate(Oid oid, string newKey, IAttributeDefinition def, object value)
        {
            PendingUpdatesController.SetPendingUpdate(oid.Token, oid, newKey, def.AssetType.Token, null, def.Token, value);
        }

	    private void SetPendingMultiUpdate(Oid oid, string newKey, IAssetType assetType, IAttributeDefinition def, IEnumerable<IDictionary<string, object>> value)
        {
            PendingUpdatesController.SetPendingMultiUpdate(oid.Token, oid, newKey, assetType.Token, null, def.Token, value);
        }

        private void SetPendingMultiUpdate(Oid oid, string newKey, IAttributeDefinition def, IEnumerable<IDictionary<string, object>> value)
        {
            PendingUpdatesController.SetPendingMultiUpdate(oid.Token, oid, newKey, def.AssetType.Token, null, def.Token, value);
        }

        private bool HasPendingUpdate(Oid oid, string newKey, IAttributeDefinition def)
        {
            return PendingUpdatesController.HasPendingUpdate(oid.Token, newKey, def.Token);
        }

        private void ClearPendingUpdates(Oid oid, string newKey)
        {
            PendingUpdatesController.ClearPendingUpdates(oid.Token, newKey);
        }

		/// <summary>
		/// Builds the row's quick-action arrow. Its data-href names a menu by the lower-cased type
		/// token, so a type token "Story" gives "menu:story".
		/// </summary>
		protected V1Link CreateArrowLink(Asset asset)
		{
			var tooltip = Global.Loc.Resolve("Tooltip'Other Actions...");
			var arrow = new V1Svg(new IconModel("chevron", tooltip,"quick-action-arrow down-chevron"));
			var link = new V1Link { Title = tooltip, Class = "quick-action-arrow", 
				Attributes = new StringDictionary() { {
					"data-href",
					"menu:" + GetMenuID(asset)
				}}
			};
			link.AddControl(arrow);
			return link;
		}

		private static string GetMenuID(Asset asset)
		{
            return asset.AssetType.Token.ToLowerInvariant();
		}

		/// <summary>
		/// Passed by name into the ColumnHeaderClick script, so the client receives "MakeEditable",
		/// "MakeUnEditable" or "NoChange".
		/// </summary>
		private enum EditabilityDirection
		{
			MakeEditable,
			MakeUnEditable,
			NoChange
		}
	}
}
