/*
 * Base for gadgets that draw query results as a grid of configured columns. The page size, query
 * result, column list, per-column terms and licensed terms are each computed on first access and
 * then cached. The query comes from settings and is widened with the attributes needed by the
 * licensed column terms and their valid values, recursively through sub-queries and group queries.
 * It is then paged from the Page parameter. Subclasses call AddAssetRow with a result index to
 * emit one row, where each visible column produces a cell.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Settings;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Gadgets {
    public abstract class ColumnDrawingGadget : Gadget {
        protected readonly IEffectiveAssetStateService EasService;
        /// <summary>
        /// CSS class given to every cell drawn by AddAssetRow.
        /// </summary>
        private const string _cellclass = "gg";
        private int? _defaultPageSize;
        private QueryResult _queryresult;
        private AssetTypeSelection _columnassettpes;
        private IList<IColumnManagerColumn> _columns;
        private ColumnSelection _columnselection;
        private ColumnSelection _licensedterms;
        
        protected ColumnDrawingGadget(IEffectiveAssetStateService easService) {
            EasService = easService;
        }

        protected IColumnDrawingSettings Settings { get { return (IColumnDrawingSettings)base.Settings; } }

        int DefaultPageSize {
            get {
                if(!_defaultPageSize.HasValue) {
                    // A missing or empty setting falls back to 3 rows per page; a non-numeric
                    // value makes int.Parse throw.
                    _defaultPageSize = !string.IsNullOrEmpty(Settings.DefaultPageSize)
                                           ? int.Parse(Settings.DefaultPageSize)
                                           : 3;
                }

                return _defaultPageSize.Value;
            }
        }

        protected QueryResult QueryResult {
            // The query runs on first read only; later reads return the same cached result.
            get { return _queryresult ?? (_queryresult = ExecuteQuery()); }
        }

        AssetTypeSelection ColumnAssetTypes {
            get {
                return _columnassettpes ?? (_columnassettpes = new AssetTypeSelection(Settings.Layout.AssetTypes, Global.MetaModel));
            }
        }

        IList<IColumnManagerColumn> Columns {
            get { return _columns ?? (_columns = Global.ColumnManager.CreateColumnList(Settings.Layout.Columns.Value)); }
        }

        ColumnSelection ColumnSelection {
            get {
                if(_columnselection == null) {
                    _columnselection = new ColumnSelection();
                    // One term per column in column order, so index j here matches Columns[j];
                    // AddAssetRow relies on that alignment.
                    for(int i = 0; i < Columns.Count; i++) {
                        _columnselection.Add(Columns[i][ColumnAssetTypes]);
                    }
                }
                return _columnselection;
            }
        }

        ColumnSelection LicensedColumnTerms {
            get {
                // Keeps only the flattened terms visible in the global ambit; only these decide
                // which column attributes the query selects.
                if(_licensedterms == null) {
                    _licensedterms = new ColumnSelection();
                    var sel = ColumnSelection.Flatten();
                    foreach(var c in sel) {
                        if(c.IsVisible(Ambit.Global)) {
                            _licensedterms.Add(c);
                        }
                    }
                }
                return _licensedterms;
            }
        }

        private QueryResult ExecuteQuery() {
            IQuery2 query = QuerySettingsBuilder.BuildQuery(Settings.Query, null);

            // Relation attributes must already be in the selection before valid-value attributes
            // are added for them on the next line.
            SelectNeededAttributesForColumns(query);
            SelectNeededAttributesForValidValues(query);
            ApplyPagingToQuery(query);
            return Global.ServicesFrontEnd.Retrieve(query);
        }

        private void ApplyPagingToQuery(IQuery2 q) {
            var page = 0;
            if(Parameters["Page"] != null) {
                page = (int)Parameters["Page"];
            }

            var pageSize = DefaultPageSize;
            // Page is zero-based: page 2 with the default size 3 starts at row 6 and fetches 3
            // rows. NeedTotal also requests the overall count.
            q.Paging.Start = page * pageSize;
            q.Paging.Size = pageSize;
            q.NeedTotal = true;
        }

        AttributeSelection GetNeededAttributes() {
            return new AttributeSelection {LicensedColumnTerms.SelectMany(term => term.GetNeededAttributes(Global.ControlManager))};
        }

        /// <summary>
        /// Adds column attributes, control needs, asset state, the inactive flag and the scope
        /// relation, and lets the state service add its own. The same selection is then applied to
        /// the sub-query and every group query.
        /// </summary>
        private void SelectNeededAttributesForColumns(IQuery2 q) {
            q.Selection.Add(LicensedColumnTerms.GetAttributeSelection());
            q.Selection.Add(GetNeededAttributes());
            q.Selection.Add(q.AssetType.GetAttributeDefinition("AssetState"));
            q.Selection.Add(q.AssetType.GetAttributeDefinition("IsInactive"));
            q.Selection.Add(q.AssetType.ScopeRelation);
            EasService.QueryStateIfPossiblyAvailable(q);
            if(q.SubQuery != null) {
                SelectNeededAttributesForColumns(q.SubQuery);
            }
            foreach(var query in q.GroupQueries) {
                SelectNeededAttributesForColumns(query);
            }
        }

        /// <summary>
        /// Merges the valid-values attributes of every relation attribute in the selection; the
        /// additions are collected here and added by the caller after the loop.
        /// </summary>
        private static AttributeSelection NeededValidValuesSelection(AttributeSelection queryselection) {
            var toAdd = new AttributeSelection();
            foreach(var att in queryselection) {
                if(att.AttributeType == AttributeType.Relation) {
                    var needed = ValidValuesHelper.GetValidValuesNeededAttributes(att);
                    toAdd = AttributeSelection.Merge(new[] { toAdd, needed });
                }
            }
            return toAdd;
        }
        private static void SelectNeededAttributesForValidValues(IQuery2 q) {
            var toAdd = NeededValidValuesSelection(q.Selection);
            foreach(var att in toAdd) {
                q.Selection.Add(att);
            }
            
            if(q.SubQuery != null) {
                SelectNeededAttributesForValidValues(q.SubQuery);
            }
            foreach(var query in q.GroupQueries) {
                SelectNeededAttributesForValidValues(query);
            }
        }

        /// <summary>
        /// Draws the row for result.Assets[index]. The row gets the state CSS class, and a column
        /// is drawn only when both the column and its term are visible for that asset.
        /// </summary>
        protected void AddAssetRow(GridTable table, QueryResult result, int index) {
            var currentasset = result.Assets[index];
            var row = table.NewRowInDefaultBody();
            row.AddClass(EasService.GetStateValueCssClass(currentasset));
            var assetambit = new AssetAmbit(currentasset);
            for(var j = 0; j < Columns.Count; j++) {
                var column = Columns[j];
                if(column.IsVisible(assetambit)) {
                    var columnterm = ColumnSelection[j];
                    if(columnterm.IsVisible(assetambit)) {
                        CellArguments args = CreateCellArguments(result.Assets, currentasset, index, column, result.Query);
                        // An icon column in first position gets no cell of its own; its icon is
                        // placed in front of the second column's contents at j == 1 below.
                        if(j == 0 && ColumnSelection.IsIconColumn(columnterm)) {
                            //Skip drawing the column, we'll be drawing it in the next column
                        } else {
                            GridCell cell = row.NewCell(_cellclass);
                            // A column not applicable to this asset's type still gets a cell, left
                            // blank, so later cells stay in their positions.
                            if(!column[currentasset.AssetType].IsVisible(assetambit)) {
                                cell.Text = "&nbsp;";
                            } else {
                                IRenderable iconcontrol;
                                // TryGetIconControl decides whether column 0 supplies an icon for
                                // this row.
                                if(j == 1 && ColumnSelection.TryGetIconControl(ColumnSelection[j - 1], args, out iconcontrol)) {
                                    cell.AddControl(iconcontrol);
                                    cell.AddControl("&nbsp;");
                                }
                                // Terms whose asset types are not an ancestor or descendant of the
                                // asset's type render blank instead of loading contents.
                                if(!columnterm.AssetTypes.IncludesAncestorOrDescendantOf(currentasset.AssetType)) {
                                    cell.Text = "&nbsp;";
                                } else {
                                    LoadCellContents(cell, columnterm, args);
                                }
                                JustifyCell(cell, column);
                            }
                        }
                    }
                }
            }
        }

        private void LoadCellContents(GridCell cell, ColumnTerm ctb, CellArguments args) {
            // An exception from one cell is rendered inside that cell rather than ending the whole
            // row.
            try {
                cell.AddControl(ctb.GetCellContents(args));
            } catch (System.Exception ex) {
                cell.AddControl(GetExceptionRenderer(ex));
            }
        }

        static void JustifyCell(GridCell cell, IColumnManagerColumn column) {
            // Only Center and Right add an align attribute, set to the lowercased name, e.g.
            // "right"; any other value leaves the cell unaligned.
            switch(column.Justify) {
                case ColumnManager.JustifyOption.Center:
                case ColumnManager.JustifyOption.Right:
                    cell.Attributes.Add("align", column.Justify.ToString().ToLowerInvariant());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Never-editable takes precedence over always-editable; otherwise the column's Editable
        /// layout setting must have a value and be true.
        /// </summary>
        bool IsEditable(IColumnManagerColumn column) {
            if(column.IsNeverEditable) {
                return false;
            }
            if(column.IsAlwaysEditable) {
                return true;
            }
            var columnconf = Settings.Layout.Columns[column.Name];
            var bit = new DB.Bit(columnconf.Editable);
            return bit.HasValueAndIsTrue;
        }

        private CellArguments CreateCellArguments(AssetList assets, Asset asset, int index, IColumnManagerColumn column, IQuery2 query) {
            // The row key is the asset's OID token, and the mode follows IsEditable for this
            // column; the logged-in user is then added to the context.
            var args = new CellArguments(assets, asset, index) {
                                                                   RowKey = asset.Oid.Token,
                                                                   ControlMode =
                                                                       IsEditable(column) ? ControlMode.Edit : ControlMode.View,
                                                                   Gadget = this,
                                                                   Query = query,
                                                                   IsSorted = false
                                                               };
            args.Context.Add(Global.Services.LoggedIn);
            return args;
        }
    }
}
