/*
 * Sidebar item that opens an MVC action inside a drawer in the current window. Its title or ID
 * serves as the root of its localization key, and it carries an icon name. Entity must be set
 * before any member that reads MvcActionEntity.
 */
using System;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.MetaControllers
{
    public class SidebarDrawerMvcActionController : IMenuItemController, INeedEntity, ISidebarEntityController
    {
        protected IUrlHelper UrlHelper { get; }
        protected SidebarDrawerMvcAction MvcActionEntity { get; private set; }

        public ElviRa.EntityStorage.IEntity Entity
        {
            set { MvcActionEntity = (SidebarDrawerMvcAction)value; }
        }

        /// <summary>
        /// Virtual so that derived drawers can add route values to the same action.
        /// </summary>
        public virtual string GetUrl()
        {
            return UrlHelper.Action(MvcActionEntity.Entity.Action, MvcActionEntity.Entity.Controller);
        }

        public SidebarDisplayMode SidebarDisplayMode => Util.SidebarDisplayMode.Drawer;

        public DisplayMode DisplayMode => Util.DisplayMode.CurrentWindow;

        /// <summary>
        /// Falls back to the ID when no Title is set; the sidebar menu then appends "'MenuText" to
        /// this value.
        /// </summary>
        public string TagRoot => MvcActionEntity.Title ?? MvcActionEntity.ID;
        public string IconName => MvcActionEntity.IconName;

        public SidebarDrawerMvcActionController(IUrlHelper urlHelper)
        {
            UrlHelper = urlHelper;
        }
    }
}
