using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
    /// <summary>
    /// Grid row whose cells are rendered one column at a time.
    /// </summary>
    public interface IRow
    {
        IRenderable Content( IColumn column);
        bool IsClosed { get; }
        /// <summary>
        /// true if this row can be dragged and dropped on the board
        /// </summary>
        bool IsDragable { get; }
        /// <summary>
        /// Identifies this row; GetChildren is called with this ID.
        /// </summary>
        string UniqueID { get; }
        string Type { get; }
        string RowClass { get; }
        bool HasChildren { get; }
    }
}
