/*
 * Setter-only hook through which an IUIFactory is supplied.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Injection
{
    public interface INeedUIFactory
    {
        IUIFactory UIFactory { set; }
    }
}
