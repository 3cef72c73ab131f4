/*
 * Describes a sidebar drawer entry for a wrapped entity. Its label, icon and URL come from the
 * drawer entity, falling back to the wrapped menu item's values, and it opens as a drawer in the
 * current window.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.Models;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public class SidebarDrawerEntityController : IMenuItemController, INeedEntity, ISidebarEntityController
    {
        private readonly IUrlResolver _urlResolver;

        /// <summary>
        /// Null when the wrapped entity is not a MenuItem; the null-conditional reads below allow
        /// for that.
        /// </summary>
        private MenuItem MenuItem => DrawerEntity.Entity as MenuItem;
        private SidebarDrawerEntity DrawerEntity { get; set; }
        /// <summary>
        /// The entity set here must be a SidebarDrawerEntity, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public IEntity Entity { set { DrawerEntity = (SidebarDrawerEntity)value; } }
        /// <summary>
        /// Label fallback order: the drawer title, then the menu item title, then the wrapped
        /// entity's ID.
        /// </summary>
        public string TagRoot => DrawerEntity.Title ?? MenuItem?.Title ?? DrawerEntity.Entity.ID;

        public string IconName => DrawerEntity.IconName ?? MenuItem?.IconName;

        public string GetUrl()
        {
            // Links by the wrapped entity's ID, not the drawer's.
            return _urlResolver.EntityPath(DrawerEntity.Entity.ID);
        }

        public SidebarDisplayMode SidebarDisplayMode => SidebarDisplayMode.Drawer;

        public DisplayMode DisplayMode => DisplayMode.CurrentWindow;


        public SidebarDrawerEntityController(IUrlResolver urlResolver)
        {
            _urlResolver = urlResolver;
        }
    }
}
