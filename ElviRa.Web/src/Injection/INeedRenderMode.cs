/*
 * Setter-only hook through which a RenderMode value is supplied.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Injection
{
    public interface INeedRenderMode
    {
        RenderMode RenderMode { set; }
    }
}
