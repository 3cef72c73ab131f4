/*
 * Strategy for grouping board rows: runs the board query, picks row assets from the values found
 * in board items, adds a group row spanning colspan columns to the grid table, and derives a
 * group's context Oid from the context Oid and an asset.
 */
using System.Collections.Generic;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets.Boards
{                     
    public interface GroupingStrategy
    {
        string CssClass { get; }
        IQueryResult ExecuteQuery(IQuery2 query);
        IEnumerable<Asset> GetRowAssets(IEnumerable<Asset> valuesInBoardItems);
        GridRow AddGroupRow(GridTable gridTable, Asset rowAsset, int colspan);
        Oid GetGroupContextOid(Oid contextOid, Asset asset);
    }
}
