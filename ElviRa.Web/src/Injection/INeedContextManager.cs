/*
 * Setter-only hook through which an IContextManager is supplied.
 */
using ElviRa.Web.Config;

namespace ElviRa.Web.Injection
{
    public interface INeedContextManager
    {
        IContextManager ContextManager { set; }
    }
}
