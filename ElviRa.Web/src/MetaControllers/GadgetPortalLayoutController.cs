/*
 * Supplies a two-pane gadget portal layout with its localized texts and the feature switch for the
 * customize link. The left pane renders the layout's first portal and the right pane renders its
 * second.
 */
using ElviRa.Web.Injection;
using ElviRa.Web.MetaRender;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.EntityStorage;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.MetaControllers
{
    public class GadgetPortalLayoutController : IGadgetPortalLayoutController
    {
        private GadgetPortalLayout _entity;

        public IUIFactory UIFactory { private get; set; }
        public ILocalizer Localizer { private get; set; }

        public IEntity Entity { set { _entity = (GadgetPortalLayout)value; } }

        public bool IsCustomizeVisible
        {
            get
            {
                // Depends only on the "MyWorkCustomize" feature visibility and not on the layout
                // entity.
                return VisibilityExtensions.IsFeatureVisible("MyWorkCustomize");
            }
        }

        public string CustomizeGadgetPath
        {
            get
            {
                return _entity.CustomizeGadgetPath;
            }
        }

        public string CustomizeLinkText
        {
            get
            {
                return Localizer.Resolve("Link'Customize");
            }
        }

        public string EmptyMessage
        {
            get
            {
                return Localizer.Resolve("Text'PortalLayout'Empty");
            }
        }

        public IRenderer LeftPaneRenderer
        {
            get
            {
                // Each read asks the UI factory for a new renderer; nothing is cached. The layout
                // must contain at least one portal.
                return UIFactory.ProcessEntity(_entity.Portals[0]);
            }
        }

        public IRenderer RightPaneRenderer
        {
            get
            {
                // Needs a second portal in the layout's Portals list.
                return UIFactory.ProcessEntity(_entity.Portals[1]);
            }
        }
    }
}
