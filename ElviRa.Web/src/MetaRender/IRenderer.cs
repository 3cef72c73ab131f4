/*
 * Minimal renderer contract: one flag telling whether content will be rendered.
 */
namespace ElviRa.Web.MetaRender {
    public interface IRenderer {
        bool WillRenderContent { get; }
    }
}
