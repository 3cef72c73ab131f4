/*
 * Shared site design contract: Innovations flag, secret, button texts, and header and footer parts
 * typed as IRenderer.
 */
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender
{
    public interface IConfigureIdeasSiteDesignController : IMetaController
    {
        bool InnovationsIsEnabled { get; }
        string Secret { get; }
        string ResetToDefaultText { get; }
        string PreviewText { get; }
        string SaveText { get; }

        IRenderer Header { get; }
        IRenderer Footer { get; }
    }
}
