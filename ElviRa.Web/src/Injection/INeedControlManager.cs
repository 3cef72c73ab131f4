/*
 * Setter-only hook through which an IControlManager is supplied.
 */
using ElviRa.Web.ControlManager;

namespace ElviRa.Web.Injection
{
    public interface INeedControlManager
    {
        IControlManager ControlManager { set; }
    }
}
