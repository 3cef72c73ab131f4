/*
 * Shows a relation grid in which the asset context (AssetContext.Momentless) is a hidden,
 * always-expanded row kept at the top. The constructor registers SetRowCSSClasses to run after
 * each row. GetRowDataAndNewRowSettings picks one of three queries based on the request.
 * PostFilter moves the context asset to the front, and the expansion overrides keep the context
 * open while marking every other row expanded. IsInherited is virtual, so subclasses decide which
 * rows get the inherited label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    public class HierarchicalAssetContextRelationGridGadget : RelationGridGadget
    {
        private readonly Util.ILocalizer _localizer;

        public HierarchicalAssetContextRelationGridGadget(Util.ILocalizer localizer)
        {
            _localizer = localizer;
            AddAfterRowHandler(SetRowCSSClasses);
        }

        protected override void GetRowDataAndNewRowSettings(out QueryResult savedRows, out QueryResult unSavedRows, out IList<GridGadgetRequest.NewRowSetting> newRowSettings)
        {
            // The new-row settings come straight from the request and feed the unsaved rows in the
            // expanding and expand-all cases.
            newRowSettings = GridGadgetRequest.NewRowSettings;

            if (GridGadgetRequest.IsExpandingRow)
            {
                savedRows = ExecuteQuery(Settings.Query, MyOid, RootOid, QueryLevel);
                unSavedRows = GetFakeQueryResultForMultipleNewAssets(newRowSettings);
            }
            else if (GridGadgetRequest.RowOnly)
            {
                savedRows = ExecuteQueryForSingleRow(Settings.Query, MyOid, RootOid, QueryLevel);
                // A single-row refresh wants no new rows, so the unsaved result is an empty list
                // on a query of the saved rows' asset type.
                unSavedRows = new QueryResult(new Query2(savedRows.Query.AssetType), new AssetList(), 0);
            }
            else
            {
                savedRows = ExecuteQueryForExpandAll(Settings.Query);
                unSavedRows = GetFakeQueryResultForMultipleNewAssets(newRowSettings);
            }
        }

        protected override IEnumerable<Asset> PostFilter(IEnumerable<Asset> assetList)
        {
            var assets = assetList.ToList();
            // Find returns null when the context is not among the rows, and the order is then left
            // unchanged.
            var context = assets.Find(a => IsContextOid(a.Oid));

            if (context != null)
            {
                assets.Remove(context);
                assets.Insert(0, context);
            }
            return assets;
        }

        private void SetRowCSSClasses(Asset asset, GridRow row)
        {
            row.AddClass("relation-grid-row");
            if (IsContextOid(asset.Oid))
            {
                // The context row is still rendered, so the rows beneath it have a parent, but it
                // is hidden from view.
                row.AddClass("hidden");
            }
            else if (IsInherited(asset))
            {
                // The foreach casts each control to V1Div, and the break means only the first
                // control in the first cell gets the prepended label.
                foreach (V1Div cell in row.Cells[0].Controls)
                {
                    cell.PrependControl(new V1Span("label"){_localizer.Resolve("Grid'InheritedRelation")});
                    break;
                }

                row.AddClass("rootrow");
            }  
        }

        protected virtual bool IsInherited(Asset asset)
        {
            return HasChildrenAssets(asset);
        }

        protected override void ApplySort(string sortOrder, ColumnTerm ctb)
        {
            // A null sort order gives the enum's default value; any other string must name an
            // Order member or Enum.Parse throws.
            var order = sortOrder == null ? default(Order) : (Order)Enum.Parse(typeof(Order), sortOrder);
            // Only the first subquery is passed; FirstOrDefault yields null when the query has
            // none.
            var subqueryConfig = Settings.Query.SubQueries.FirstOrDefault();

            ctb.ApplySort(order, subqueryConfig);
        }
        
        internal bool IsContextOid(Oid oid)
        {
            return oid == AssetContext.Momentless;
        }

        protected override bool IsRowExpanded(OidCollection parents, Oid oid, int level)
        {
            if (IsContextOid(oid))
            {
                // The context row is always expanded so its children appear regardless of saved
                // expansion state.
                return true;
            }

            return base.IsRowExpanded(parents, oid, level);
        }

        protected override void ConfigureRowExpansion(GridRow row, Asset asset)
        {
            if (!IsContextOid(asset.Oid))
            {
                // Every row except the context gets the expanded attribute.
                row.Attributes.Add("_v1_expanded", "true");
            }
        }
    }
}
