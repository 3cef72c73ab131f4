namespace ElviRa.Web.Models.ActionMenus
{
    /// <summary>
    /// Any entry of an action menu: an item, a submenu or a separator. Each kind is rendered by
    /// the renderer endowed for its own type.
    /// </summary>
    public interface IMenuNode
    {
    }
}
