/*
 * Meta controller holding the renderers for a portal's gadgets and a flag saying whether it will
 * render content.
 */
using System.Collections.Generic;
using ElviRa.Web.MetaRender;

namespace ElviRa.Web.MetaControllers
{
    public interface IGadgetPortalController : IMetaController
    {
        IList<IRenderer> GadgetRenderers { get; }
        bool WillRenderContent { get; }
    }
}
