/*
 * Builds an HTML grid gadget from an IGridInfo, optionally as a tree whose rows can be expanded to
 * show child rows. TopLevelElement picks the rows and calls CreateGridTable. That method emits
 * every data row first, recursing into expanded children, then adds expanders and the header, and
 * wraps the table in a title bar, toolbox, filter, pager and multi-action row unless a partial
 * grid is requested. Row creation shares instance state: _treecells and _treegrid collect tree
 * information that ApplyTreeCells and PrependHeaderRow read afterwards, and _expandedRowOidToken,
 * _rootoid and the parent stack change during recursion. TopLevelElement relies on
 * InternalConfigure having already consumed the Sort and ExpandAll parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using ElviRa.Localization;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using static ElviRa.Web.Global;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    public abstract class GenericGridGadget : GridGadgetCommon
    {
        /// <summary>
        /// Pairs each row's first content cell with its expander link, which is null for rows
        /// without children, as rows are built. ApplyTreeCells reads this list once all rows exist
        /// and IsTreeGrid is known.
        /// </summary>
        private readonly IList<TreeCell> _treecells = new List<TreeCell>();
        private struct TreeCell
        {
            public GridCell Cell;
            public V1Link Link;

            public TreeCell( GridCell cell, V1Link link )
            {
                this.Cell = cell;
                this.Link = link;
            }
        }
        /// <summary>
        /// CSS class placed on every data row and on each of its cells.
        /// </summary>
        private const string _cellclass = "gg";

        protected abstract IGridInfo Info { get; }
        private string _expandedRowOidToken;
        private string _rootoid;

        /// <summary>
        /// True when the "Tree" parameter is true or when CreateRow has met any row with children.
        /// It therefore only gives a full answer after rows are created, which is why
        /// CreateGridTable calls ApplyTreeCells and PrependHeaderRow after CreateRows.
        /// </summary>
        private bool IsTreeGrid
        {
            get
            {
                var istree = false;
                var tree = Parameters["Tree"];
                if (tree != null)
                {
                    istree = (bool)tree;
                }

                return istree || this._treegrid;
            }
        }
        /// <summary>
        /// Read once from the "Oid" parameter, falling back to the TopLevelRowID sentinel, then
        /// cached. CreateChildRows overwrites the cache with each expanded row's id and does not
        /// restore it.
        /// </summary>
        private string ExpandedRowID
        {
            get
            {
                if (_expandedRowOidToken != null)
                {
                    return _expandedRowOidToken;
                }

                _expandedRowOidToken = (string)Parameters["Oid"] ?? TopLevelRowID;
                return _expandedRowOidToken;
            }
        }
        /// <summary>
        /// Sentinel meaning that no particular row is expanded or acting as root. It is compared
        /// with ExpandedRowID and RootID throughout.
        /// </summary>
        protected virtual string TopLevelRowID { get { return "NULL"; } }
        /// <summary>
        /// Cached from the "RootID" parameter or the sentinel. CreateChildRows swaps _rootoid to a
        /// top-level row's id while that row's descendants are created, so their hrefs carry that
        /// ancestor.
        /// </summary>
        private string RootID
        {
            get
            {
                if (_rootoid != null)
                {
                    return _rootoid;
                }

                _rootoid = (string)Parameters["RootID"] ?? TopLevelRowID;
                return _rootoid;
            }
        }
        /// <summary>
        /// Nesting depth of the rows being rendered, 0 when "Level" is absent. It becomes the
        /// "nest-N" class of the first rows created.
        /// </summary>
        protected int QueryLevel
        {
            get
            {
                var level = Parameters["Level"];
                if (level == null)
                {
                    return 0;
                }

                return (int)level;
            }
        }
        /// <summary>
        /// Any "Level" parameter makes TopLevelElement return the bare table, without title bar,
        /// content wrapper or script registration.
        /// </summary>
        private bool RenderingPartialGrid
        {
            get
            {
                var level = Parameters["Level"];
                return level != null;
            }
        }
        /// <summary>
        /// Computed once. It is false for a null or empty setting; otherwise the DB.Bit conversion
        /// of the setting decides.
        /// </summary>
        protected virtual bool ShowExportLink
        {
            get
            {
                if (_showexportlink == null)
                {
                    var value = this.Settings.ShowExport;
                    _showexportlink = !string.IsNullOrEmpty(value) && new DB.Bit(value).ToBoolean();
                }

                return _showexportlink.Value;
            }
        }
        private bool? _showexportlink;
        protected virtual bool ShowingResetButton { get { return Editable || ShowingEditableFields; } }
        protected virtual bool ShowingApplyButton { get { return Editable || ShowingEditableFields; } }
        protected virtual bool ShowRefreshLink { get { return true; } }
        private bool _treegrid;

        /// <summary>
        /// Row choice, for example: ExpandAll gives Info.Rows. Otherwise an Oid of "X", which
        /// differs from "NULL", gives only X's children. With no Oid the sentinel matches and
        /// Info.Rows is used.
        /// </summary>
        protected override ICompositeRenderable TopLevelElement
        {
            get
            {
                GridTable table;
                var rows = new IRow[0];
                try
                {
                    // If Info.Rows or GetChildren throws, rows stays the empty array, so the
                    // wrapper behaves as if there were no rows. If only table building throws,
                    // rows keeps the fetched rows.
                    rows = ExpandAll ? Info.Rows :
                        ExpandedRowID != TopLevelRowID ? Info.GetChildren(ExpandedRowID) : Info.Rows;
                    table = CreateGridTable(rows);
                }
                catch (Exception ex)
                {
                    // Any failure while fetching or building replaces the whole grid with a
                    // single-cell table showing the exception renderer.
                    table = new GridTable();
                    //Track cell paddings in gadgets.css when changing grid paddings.
                    table.Attributes.Add("cellspacing", "0");
                    table.Attributes.Add("cellpadding", "0");
                    table.Attributes.Add("width", "100%");
                    table.DefaultBody.AddClass("main");
                    var newcell = table.NewRowInDefaultBody().NewCell();
                    newcell.AddControl(GetExceptionRenderer(ex));
                }

                // Partial requests skip the wrapper, so the title bar, toolbox, pager and client
                // initialisation are not produced.
                if (RenderingPartialGrid)
                {
                    return table;
                }
                //NOTE: This table will not be built again, it is already built.
                return CreateGadgetWrapper(table, rows);
            }
        }

        private bool ExpandAll { get; set; }

        /// <summary>
        /// Sort and ExpandAll are one-shot parameters: each is removed from Parameters once read.
        /// </summary>
        protected override void InternalConfigure()
        {
            base.InternalConfigure();

            
            // The sort is copied into Settings so PrependHeaderRow can mark the sorted column, and
            // Info is sorted before rows are fetched. A null SortOrder means Ascending; any other
            // value must be an Order name, or Enum.Parse throws.
            var sortobject = (IDictionary)Parameters["Sort"];
            if (sortobject != null)
            {
                Parameters.Remove("Sort");
                var majorSortObject = (string)sortobject["MajorSort"];
                var sortOrderObject = (string)sortobject["SortOrder"];
                Settings.MajorSort = majorSortObject;
                Settings.SortOrder = sortOrderObject;
                Info.Sort(majorSortObject, sortOrderObject == null ? Order.Ascending : (Order)Enum.Parse(typeof (Order), sortOrderObject));
            }
            var expandAll = Parameters["ExpandAll"];
            if (expandAll != null)
            {
                Parameters.Remove("ExpandAll");
                // Read here, then used by TopLevelElement, row creation, IsRowExpanded and the
                // header's expand-all link.
                this.ExpandAll = (bool)expandAll;
            }
        }

        /// <summary>
        /// Attaches the client drag and row-click handlers to the table and nests title bar and
        /// content inside "gadgetbox", then a "grid" div. The outer div's "data" attribute holds
        /// the table's ID. SetParameters runs first.
        /// </summary>
        private V1Div CreateGadgetWrapper(GridTable table, IRow[] rows)
        {
            SetParameters();

            // Drag Event Javascript to be added to HTML
            table.Attributes.Add("onmousedown", "V1.Html.Drag.Start(event, this)");
            table.Attributes.Add("onclick", "V1.Gadgets.Grid._RowClick(event)");
            table.Attributes.Add("dragsourceimgsrc", "V1.Gadgets.GetDragIcon(drag.sourceelement)");
            table.Attributes.Add("ondragmarktarget", "V1.Gadgets.Grid.DragMarkTarget(marking, drag)");
            table.Attributes.Add("ondragdrop", "V1.Gadgets.Grid.DragDrop(this, drag)");
            // The rank direction is exposed only when Info has a rank order.
            if (Info.RankOrder != null)
            {
                table.Attributes.Add("_v1_rankorder", Info.RankOrder.Direction.ToString());
            }

            V1Div rebuildable = new V1Div("gadgetbox")
                                {
                                    GetTitlebar(),
                                    GetContent(table, rows.Length != 0)
                                };
            // We need to insert HTML.Drag if it isn't located already in the Gadget
            ScriptSite.Uses("V1.Html.Drag");
            ScriptSite.Uses("V1.Html.Window");
            ScriptSite.Uses("V1.Gadgets.Grid");
            ScriptSite.Uses("V1.Gadgets.Grid.MultiSelect");
            RegisterOnTopics(Settings.OnTopics);
            // "#" in the script is filled with this gadget's ID.
            ScriptSite.RegisterScript("V1.Gadgets.Grid.Initialize(#)", ID);
            var bar = new V1Div("grid") { rebuildable };
            AddStandardAttributes(bar);
            bar.Attributes.Add("data", table.ID);
            return bar;
        }

        /// <summary>
        /// An empty Title becomes "&amp;nbsp;"; otherwise it is resolved through the Localizer. The
        /// toolbox menu is added only when it holds at least one action.
        /// </summary>
        private TitleBar GetTitlebar()
        {
            TitleBar titlebar = new TitleBar(GadgetPath)
                                    {
                                        Title = string.IsNullOrEmpty(Settings.Title) ? "&nbsp;" : Localizer.Resolve(Settings.Title)
                                    };

            InsertHeaderLinks(titlebar);
            FluffyActionMenu actionGroup = BuildToolbox();
            if (actionGroup.HasActions)
            {
                titlebar.AddRight(actionGroup);
            }
            return titlebar;
        }

        /// <summary>
        /// Content order: optional filter gadget, action bar with pager, the table, then the
        /// multi-action row when there are rows and multi-actions.
        /// </summary>
        private V1Div GetContent(GridTable table, bool hasRows)
        {
            V1Div content = new V1Div("content");
            var newFilter = Settings.NewFilter.Value;
            if (newFilter != null)
            {
                GadgetParameters parms = new GadgetParameters();
                parms["FromGrid"] = true;
                parms["FilterMetaContext"] = Global.FilterMeta.Context;
                parms["GadgetId"] = ID;

                Gadget filterGadget = Gadget.Create(typeof(FilterGadget), Settings, parms);
                content.AddControl(filterGadget);
            }

            // With no rows the page count is 1, so TotalPages is not evaluated.
            int numberOfPages = hasRows ? TotalPages : 1;

            content.AddControl(CreateActionBar(table, hasRows, CreatePager(Info, hasRows), numberOfPages));

            content.AddControl(table);
            if (hasRows && HasMultiActions)
            {
                content.AddControl(CreateMultiActionRow(numberOfPages));
            }
            return content;
        }

        /// <summary>
        /// Ceiling division: 45 available with a page size of 20 gives (45 + 19) / 20 = 3 pages,
        /// and exactly 40 gives 59 / 20 = 2.
        /// </summary>
        private int TotalPages
        {
            get
            {
                return (Info.TotalAvailable + Info.Size - 1) / Info.Size;
            }
        }

        /// <summary>
        /// Both export actions depend on ShowExportLink. The reset action appears only when a
        /// subclass's InsertCustomizeLink added a customize link and returned true.
        /// </summary>
        private FluffyActionMenu BuildToolbox()
        {
            FluffyActionMenu actions = new FluffyActionMenu(ScriptSite);
            bool insertedCustomizeLink = InsertCustomizeLink(actions);

            if (ShowExportLink)
            {
                actions.AddAction(new HtmlExportGridAction(Settings.ProfilePath, ContextManager, FilterMeta, Localizer));
                actions.AddAction(new ExportGridAction(Settings.ProfilePath, ContextManager, FilterMeta, Localizer));
            }
            if (insertedCustomizeLink)
            {
                actions.AddAction(new CustomizeResetAction(ID, Localizer));
            }
            return actions;
        }

        /// <summary>
        /// No pager when there are no rows or everything fits on one page. For example, 20
        /// available with a size of 20 returns null, while 21 gives a pager starting at
        /// gridInfo.Start.
        /// </summary>
        protected virtual IRenderable CreatePager(IGridInfo gridInfo, bool hasRows)
        {
            if (!hasRows || gridInfo.TotalAvailable <= gridInfo.Size)
            {
                return null;
            }

            return new Pager(gridInfo.TotalAvailable, gridInfo.Start, gridInfo.Size, ScriptSite);
        }

        /// <summary>
        /// The second quick-add control is added to the title bar before the first.
        /// </summary>
        private void InsertHeaderLinks(TitleBar titlebar)
        {
            AddQuickAdd(Settings.QuickAddControl2, titlebar);
            AddQuickAdd(Settings.QuickAddControl, titlebar);
        }

        /// <summary>
        /// The base version adds nothing and returns false, which also keeps the reset action out
        /// of the toolbox. An override that adds a link should return true.
        /// </summary>
        protected virtual bool InsertCustomizeLink(FluffyActionMenu toolbox)
        {
            return false;
        }

        /// <summary>
        /// Nothing is added when the setting has no Value, or when its asset type resolves but is
        /// not visible. The asset type is looked up only for a non-empty key, so quickadd can stay
        /// null.
        /// </summary>
        private void AddQuickAdd(IAddLinkSettings addLinkSettings, TitleBar titlebar)
        {
            if (addLinkSettings.Value == null)
            {
                return;
            }

            IAssetType quickadd = null;
            if (!String.IsNullOrEmpty(addLinkSettings.AssetTypeKey))
            {
                quickadd = Global.MetaModel.GetAssetType(addLinkSettings.AssetTypeKey);
            }

            if (quickadd != null && !Global.Visibility.IsVisible(quickadd))
            {
                return;
            }

            var a = titlebar.AddLink("add", addLinkSettings.LinkTitle ?? "Link'Add");
            // If CanAdd refuses, the link still appears but carries the "disabled" class and no
            // click handler.
            if (CanAdd(quickadd))
            {
                if (addLinkSettings.Type == null)
                {
                    // With no Type, the click opens a modal for the configured page. It passes
                    // this gadget's ID under RefreshGadgetKey and the filter bubble's oids joined
                    // by commas.
                    var url = new V1Url();
                    url.SetParameter("Page", addLinkSettings.ProfilePath);
                    url.SetParameter(RefreshGadgetKey, ID);
                    Widget.HookEvent(a, "click", "V1.Html.Window.OpenModal('" + url + "',event, {Bubble:'" + FilterBubbleContext.Oids.Join(",") + "'})");
                }
                else
                {
                    // With a Type, the click is handed to the client script together with the
                    // asset type's token.
                    Widget.HookEvent(a, "click", "V1.Gadgets.Grid.AddClicked(this,'" + quickadd.Token + "');");
                }
            }
            else
            {
                a.AddClass("disabled");
            }
        }
        /// <summary>
        /// Order matters here. Rows are created first so _treecells and _treegrid are filled, then
        /// expanders are attached, then the header is prepended, because it depends on IsTreeGrid.
        /// </summary>
        private GridTable CreateGridTable(IRow[] rows)
        {
            var hasrows = rows.Length != 0;
            var table = new GridTable("gridtable");
            table.Attributes.Add("cellpadding", "2px");
            // Multi-select is flagged only when rows exist, though PrependHeaderRow still adds the
            // select-all checkbox whenever HasMultiActions is true.
            if (HasMultiActions && hasrows)
            {
                table.Attributes.Add("multiselect", "true");
            }
            // The update, tree and multi-select keys all use this gadget's ID.
            table.Attributes.Add("_v1_update_key", ID);
            table.Attributes.Add("_v1_tree_key", ID);
            table.Attributes.Add("_v1_multiselect_key", ID);
            table.DefaultBody.AddClass("main");

            if (hasrows)
            {
                CreateRows(rows, table, QueryLevel);
            }

            ApplyTreeCells();
            PrependHeaderRow(table, hasrows);

            // With no rows, one centred cell spanning table.MaximumCells shows the localized "no
            // results" text.
            if (!hasrows)
            {
                var newcell = table.NewRowInDefaultBody().NewCell();
                newcell.Attributes.Add("colspan", table.MaximumCells.ToString());
                newcell.AddClass("center");
                newcell.AddControl(Localizer.Resolve("Title'No Results To Display"));
            }

            if (ShowingEditableFields)
            {
                ScriptSite.RegisterScript("V1.Gadgets.Grid.SetShowingEditableFields(#)", ID);
            }

            return table;
        }

        /// <summary>
        /// Builds the single header row. It holds an optional select-all checkbox, then one cell
        /// per valid column, with plain, hover or sort-link headings.
        /// </summary>
        private void PrependHeaderRow(GridTable table , bool bHasRows)
        {
            var headerrow = table.Head.NewRow("header");

            if (HasMultiActions)
            {
                var headercell = headerrow.NewCell();
                headercell.Attributes.Add("style", "text-align: center;");
                var checkBox = new V1CheckBox(ScriptSite);
                checkBox.Attributes.Add("_v1_multiselector", "1");
                checkBox.ClickHandler = "V1.Gadgets.Grid.MultiSelect.ToggleAll('" + checkBox.ID + "');";
                headercell.AddControl(checkBox);
            }
            // The expand-all and collapse-all links are placed only in the first valid column's
            // header, and only for a tree grid with rows; the flag is cleared once they are added.
            var showTreeHeader = IsTreeGrid && bHasRows;
            if (showTreeHeader)
            {
                headerrow.Attributes.Add("_v1_tree_header", "1");
            }
            for (int i = 0; i < Info.Columns.Length; i++)
            {
                IColumn column = Info.Columns[i];
                if (!column.IsValid)
                {
                    continue;
                }

                GridCell cell = headerrow.NewCell(column.CssClass);

                if (showTreeHeader)
                {
                    showTreeHeader = false;
                    var expandall = new V1Link("expandall show") { Title = Localizer.Resolve("Tooltip'ExpandAll") };
                    expandall.Attributes.Add("onclick", "V1.Gadgets.Grid.ExpandAll(event)");
                    expandall.Add(new V1Span("icon"));
                    // The "expanded" attribute records on the client that this render was produced
                    // with ExpandAll.
                    if (ExpandAll)
                    {
                        expandall.Attributes.Add("expanded", "1");
                    }

                    var collapseall = new V1Link("collapseall hide") { Title = Localizer.Resolve("Tooltip'CollapseAll") };
                    collapseall.Attributes.Add("onclick", "V1.Gadgets.Grid.CollapseAll(event);");
                    collapseall.Add(new V1Span("icon"));

                    cell.AddControl(expandall, collapseall, "&nbsp;");
                }

                if (column.Justify != Justification.Left)
                {
                    cell.AddClass(column.Justify.ToString());
                }

                // A column with no heading gets a non-breaking space instead of text.
                if (String.IsNullOrEmpty(column.Heading))
                {
                    cell.Text = "&nbsp;";
                }
                else if (!column.IsSortable)
                {
                    if (column.IsHoverable)
                    {
                        var hoverLink = new V1Link
                        {
                            Text = HttpUtility.HtmlEncode(Localizer.Resolve(column.Heading)),
                            Href = "javascript:void(0);"
                        };
                        hoverLink.AddClass("asset-hover");
                        hoverLink.Attributes["data-hoverhref"] = column.HoverUrl;
                        cell.AddControl(hoverLink);
                    }
                    else
                    {
                        cell.AddControl(HttpUtility.HtmlEncode(Localizer.Resolve(column.Heading)));
                    }
                }
                else
                {
                    // Sort example: column "Title" is MajorSort and SortOrder is "Ascending", so
                    // colSortOrder is Ascending, the link's sortdir is "Descending" and an up
                    // arrow is shown. A non-major column with order None gets sortdir "Ascending"
                    // and no arrow.
                    var colSortOrder = column.SortOrder;
                    if (colSortOrder == ColumnSelection.ColumnSort.None)
                    {
                        colSortOrder = ColumnSelection.ColumnSort.Ascending;
                    }
                    var clickSortOrder = colSortOrder;
                    if (column.Name == Settings.MajorSort)
                    {
                        // A null SortOrder is written back to Settings as "Ascending".
                        // colSortOrder then keeps the column's own order, so the toggle is
                        // computed from that order.
                        if (Settings.SortOrder == null)
                        {
                            Settings.SortOrder = "Ascending";
                        }
                        else
                        {
                            colSortOrder = (ColumnSelection.ColumnSort) Enum.Parse(typeof(ColumnSelection.ColumnSort), Settings.SortOrder);
                        }

                        clickSortOrder = colSortOrder == ColumnSelection.ColumnSort.Ascending ?
                                            ColumnSelection.ColumnSort.Descending :
                                            ColumnSelection.ColumnSort.Ascending;

                    }
                    var sortdir = clickSortOrder.ToString();
                    var a = new V1Link
                                { Text = HttpUtility.HtmlEncode(Localizer.Resolve(column.Heading)) };
                    a.AddClass("sortable");
                    a.Attributes.Add("onclick", "V1.Gadgets.Grid.Sort(event)");
                    a.Attributes.Add("sortfield", column.Name);
                    a.Attributes.Add("sortdir", sortdir);
                    cell.AddControl(a);

                    // The arrow image appears only beside the major sort column.
                    if (colSortOrder != ColumnSelection.ColumnSort.None &&
                        column.Name == Settings.MajorSort)
                    {
                        cell.AddControl("&nbsp;", new V1Image(Global.Skin.ResolveImage(colSortOrder == ColumnSelection.ColumnSort.Ascending ? "sort-up.gif" : "sort-down.gif")));
                    }
                }
            }
        }

        /// <summary>
        /// Only for tree grids: every recorded cell gets its expander, or an "indented no-expander"
        /// placeholder when the row has no children.
        /// </summary>
        private void ApplyTreeCells()
        {
            if (!IsTreeGrid)
            {
                return;
            }
            foreach (TreeCell treecell in _treecells)
            {
                var cell = treecell.Cell;
                var expander = treecell.Link;
                AttachExpander(cell, expander);
            }
        }

        private void AttachExpander(GridCell cell, V1Link expanderlink)
        {
            V1ControlRenderer control = expanderlink;
            if (expanderlink == null)
            {
                control = new V1Span();
                control.Add(new V1Span("indented no-expander"));
            }
            cell.PrependControl(control);
        }

        /// <summary>
        /// The numberOfPages argument is not used; the menu is built from Settings.MultiActions.
        /// </summary>
        protected override IRenderable CreateMultiActionRow(int numberOfPages)
        {
            var root = new MultiActionMenuBuilder( Settings.MultiActions, ScriptSite, ID, null).Root;
            root.AddClass("multiaction");
            return root;
        }

        /// <summary>
        /// The inline config menu holds a refresh action and a disabled action with empty text.
        /// </summary>
        protected override IRenderable BuildGridToolbox()
        {
            var actions = new FluffyActionMenu(ScriptSite)
            {
                MenuButtonType = ButtonClass.ButtonType.inlineconfig
            };
            actions.AddAction(new RefreshGadgetAction(ID, Localizer));
            actions.AddAction(new DisabledAction("", false));
            return actions;
        }

        /// <summary>
        /// Nested dictionaries keyed by row unique IDs, where each level holds the expanded
        /// children of the path so far. The cast throws if the parameter has another type.
        /// </summary>
        private IDictionary TreeState
        {
            get { return (IDictionary)Parameters["TreeState"]; }
        }

        /// <summary>
        /// Example: with parents ["A","B"] and uniqueid "C", the result is true only if
        /// TreeState["A"]["B"] is a dictionary with a non-null entry "C". A missing level, null
        /// parents or no TreeState gives false, unless ExpandAll is set.
        /// </summary>
        private bool IsRowExpanded(ArrayList parents, string uniqueid)
        {
            if (ExpandAll)
            {
                return true;
            }
            if (parents == null)
            {
                return false;
            }
            var tree = TreeState;
            if (tree == null)
            {
                return false;
            }
            for (var i = 0; i < parents.Count; i++)
            {
                var id = (string)parents[i];
                tree = tree[id] as IDictionary;
                if (tree == null)
                {
                    return false;
                }
            }
            return tree[uniqueid] != null;
        }

        private void CreateRows(IRow[] list, GridTable table, int level)
        {
            CreateRows(list, table, level, new ArrayList());
        }

        /// <summary>
        /// Under ExpandAll, rows receive null parents and only rows with children recurse.
        /// Otherwise every row goes through CreateChildRows, which returns early unless TreeState
        /// marks it expanded.
        /// </summary>
        private void CreateRows(IRow[] rows, GridTable table, int level, ArrayList stack)
        {
            if (ExpandAll)
            {
                foreach (var row in rows)
                {
                    var expander = CreateRow(row, table, level, null);
                    if (row.HasChildren)
                    {
                        CreateChildRows(row, table, level, expander, stack);
                    }
                }
            }
            else
            {
                foreach (var row in rows)
                {
                    var expander = CreateRow(row, table, level, stack);
                    CreateChildRows(row, table, level, expander, stack);
                }
            }
        }

        /// <summary>
        /// Pushes the row's id so descendants look up their TreeState path through it, then pops it
        /// afterwards. Marks the expander "fetched" as done, since its children are rendered in
        /// this response.
        /// </summary>
        private void CreateChildRows(IRow parentRow, GridTable table, int level, V1Link expander, ArrayList stack)
        {
            var uniqueid = parentRow.UniqueID;
            if (!IsRowExpanded(stack, uniqueid))
            {
                return;
            }
            var index = stack.Add(uniqueid);
            if (expander != null)
            {
                expander.Attributes["fetched"] = "done";
            }
            var oldrootoid = _rootoid;
            // Setting the token makes ExpandedRowID return this row, because the cache is
            // non-null. The token is not restored, so after recursion it holds the last expanded
            // row.
            _expandedRowOidToken = uniqueid;
            // Only a top-level row becomes the root for its descendants. At deeper levels the
            // saved root is kept, and it is restored once the subtree is done.
            if (level == 0)
            {
                _rootoid = uniqueid;
            }
            // A row whose id equals the sentinel does not fetch children.
            if (ExpandedRowID != TopLevelRowID)
            {
                var rows = Info.GetChildren(ExpandedRowID);
                // A null child list simply produces no nested rows.
                if (rows != null)
                {
                    CreateRows(rows, table, level + 1, stack);
                }
            }
            _rootoid = oldrootoid;
            stack.RemoveAt(index);
        }

        /// <summary>
        /// Adds one data row and returns its expander link, which is null when the row has no
        /// children; CreateChildRows uses it to mark the subtree as fetched.
        /// </summary>
        private V1Link CreateRow(IRow row, GridTable table, int level, ArrayList parents)
        {
            var uniqueid = row.UniqueID;
            var gridrow = table.NewRowInDefaultBody(_cellclass);
            gridrow.Attributes.Add("_v1_asset", uniqueid);
            if (row.IsClosed)
            {
                gridrow.Attributes.Add("_v1_closed", "true");
            }
            if (!string.IsNullOrEmpty(row.RowClass))
            {
                gridrow.AddClass(row.RowClass);
            }
            if (row.IsDragable)
            {
                gridrow.Attributes.Add("dragsource", "V1.Gadgets.Grid.DragSource(this)");
                gridrow.AddClass("draggable");
            }
            AddDragTargetAttribute(gridrow.Attributes);

            IDictionary rowpath = new ListDictionary();
            rowpath["gadget"] = GadgetPath;
            // When no root is known, the row is its own root in the href. Otherwise the current
            // root, a top-level ancestor during recursion, is used.
            rowpath["RootID"] = RootID == TopLevelRowID ? uniqueid : RootID;
            rowpath["Oid"] = uniqueid;
            rowpath["GadgetID"] = ID;
            rowpath["Tree"] = "true";
            // A fresh element id, so the DynamicExpand handler can find this row on the client.
            var rowid = Gadget.UniqueID();
            gridrow.Attributes.Add("id", rowid);
            gridrow.Attributes.Add("href", UrlResolver.GadgetPath(rowpath));
            V1Link expander = null;

            if (row.HasChildren)
            {
                // An already expanded row's expander gets the "hide" style and the row is flagged
                // "_v1_expanded".
                var state = IsRowExpanded(parents, uniqueid);
                string expanderStyle;
                if (state)
                {
                    expanderStyle = "hide";
                    gridrow.Attributes.Add("_v1_expanded", "true");
                }
                else
                {
                    expanderStyle = "show";
                }

                expander = new V1Link(expanderStyle);
                expander.Attributes.Add("_v1_expander", "true");

                // Both plus and minus icons are rendered in the expander.
                var exuse = new V1Svg(new IconModel("circle-plus"));
                var expuse = new V1Svg(new IconModel("circle-minus"));
                var collapseAndExpandButton = new V1Span("indented icon align-middle");
                collapseAndExpandButton.AddControl(exuse);
                collapseAndExpandButton.AddControl(expuse);
                expander.Add(collapseAndExpandButton);
                if (ExpandAll)
                {
                    expander.Attributes.Add("fetched", "done");
                }
                Widget.HookEvent(expander, "click", "V1.Gadgets.Grid.DynamicExpand('" + rowid + "','" + expander.ID + "');");
                // One row with children is enough to make IsTreeGrid true for the rest of this
                // render.
                _treegrid = true;
            }

            gridrow.AddClass("nest-" + level);

            gridrow.Attributes.Add("_v1_key", uniqueid);
            gridrow.Attributes.Add("_v1_type", row.Type);

            // The checkbox cell comes before the column cells, matching the select-all header
            // cell.
            if (HasMultiActions)
            {
                GridCell cell = gridrow.NewCell(_cellclass);
                cell.Attributes.Add("style", "text-align: center;");
                var checkBox = new V1CheckBox(ScriptSite);
                checkBox.Attributes.Add("_v1_multiselect", uniqueid);
                cell.AddControl(checkBox);
            }

            var expandercell = -1;
            for (var i = 0; i < Info.Columns.Length; i++)
            {
                var column = Info.Columns[i];
                if (!column.IsValid)
                {
                    continue;
                }

                // A column whose content is null gets no cell at all in this row. A throwing
                // column renders its exception in that one cell only.
                var cellcontents = GetCellContents(column, row);
                if (cellcontents == null)
                {
                    continue;
                }

                GridCell newcell = gridrow.NewCell(_cellclass);
                if (!String.IsNullOrEmpty(column.CssClass))
                {
                    newcell.AddClass(column.CssClass);
                }

                // Only the first content cell at column index 0 or 1 is recorded for an expander.
                // If neither produces a cell, this row gets no expander or indent placeholder.
                if ((i == 0 || i == 1) && expandercell == -1)
                {
                    expandercell = _treecells.Count;
                    _treecells.Add(new TreeCell( newcell, expander ));
                }

                var span = new V1Span("align-middle icon-line-height inline-block");
                span.AddControl(cellcontents);
                newcell.AddControl(span);

                JustifyCell(newcell, column);
            }
            return expander;
        }
        private IRenderable GetCellContents(IColumn col, IRow row)
        {
            try
            {
                return row.Content(col);
            }
            catch (Exception e)
            {
                return GetExceptionRenderer(e);
            }
        }

        /// <summary>
        /// Center and Right become a lowercase "align" attribute, while Left needs nothing. Header
        /// cells use a class instead.
        /// </summary>
        private static void JustifyCell(GridCell cell, IColumn column)
        {
            var justification = column.Justify;
            if (justification == Justification.Center || justification == Justification.Right)
            {
                cell.Attributes.Add("align", column.Justify.ToString().ToLowerInvariant());
            }
        }
    }
}
