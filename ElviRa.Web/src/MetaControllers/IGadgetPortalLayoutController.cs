/*
 * Portal layout: whether the customize link shows, its path and text, a message for the empty
 * case, and renderers for the left and right panes.
 */
using ElviRa.Web.MetaRender;

namespace ElviRa.Web.MetaControllers
{
    public interface IGadgetPortalLayoutController : IMetaController
    {
        bool IsCustomizeVisible { get; }        
        string CustomizeGadgetPath { get; }
        string CustomizeLinkText { get; }
        string EmptyMessage { get; }        
        IRenderer LeftPaneRenderer { get; }
        IRenderer RightPaneRenderer { get; }
    }
}
