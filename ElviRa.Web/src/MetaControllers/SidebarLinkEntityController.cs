/*
 * Sidebar link that hands URL building to the controller of the entity it points to. It takes its
 * tag root and icon from the link first and from the target second.
 */
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public class SidebarLinkEntityController : IMenuItemController, INeedEntity, ISidebarEntityController
    {
        public ElviRa.EntityStorage.IEntity Entity
        {
            set { LinkEntity = (SidebarLinkEntity) value; }
        }

        private readonly IEntityControllerFactory _controllerFactory;

        public SidebarLinkEntityController(IEntityControllerFactory controllerFactory)
        {
            _controllerFactory = controllerFactory;
        }

        public string GetUrl()
        {
            // Throws InvalidCastException if the target's controller is not a menu item
            // controller.
            var controller = (IMenuItemController)_controllerFactory.GetController(LinkEntity.Entity);
            return controller.GetUrl();
        }

        /// <summary>
        /// Example: with no link Title and a target titled "Sales", the root is "Sales"; if both
        /// titles are null, the target's ID is used.
        /// </summary>
        public string TagRoot => LinkEntity.Title ?? LinkEntity.Entity.Title ?? LinkEntity.Entity.ID;
        public string IconName => LinkEntity.IconName ?? LinkEntity.Entity.IconName;
        public SidebarLinkEntity LinkEntity { get; private set; }

        public DisplayMode DisplayMode => LinkEntity.LinkDisplayMode;

        public SidebarDisplayMode SidebarDisplayMode => Util.SidebarDisplayMode.Link;
    }
}
