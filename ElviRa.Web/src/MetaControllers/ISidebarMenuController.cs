namespace ElviRa.Web.MetaControllers
{
    /// <summary>
    /// Menu controller whose options are the sidebar entities of its menu.
    /// </summary>
    public interface ISidebarMenuController : IMenuController
    {
    }
}
