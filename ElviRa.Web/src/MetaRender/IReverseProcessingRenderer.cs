/*
 * Lets a controller be handed to the renderer; the property is write-only.
 */
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender
{
    public interface IReverseProcessingRenderer
    {
        IMetaController Controller { set; }
    }
}
