/*
 * Grid data: columns, rows, total available with start and size, child rows for an expanded row
 * ID, rank order, and sorting by column name and order.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    public interface IGridInfo
    {
        IColumn[] Columns { get; }
        IRow[] Rows { get; }
        int TotalAvailable { get; }
        int Start { get; }
        int Size { get; }
        IRow[] GetChildren(string expandedRowID);
        OrderBase.OrderTerm RankOrder { get; }
        void Sort(string columnname, Order order);
    }
}
