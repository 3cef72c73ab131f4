/*
 * Setter-only hook through which an ICapacityLevelManager is supplied.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Injection
{
    public interface INeedCapacityLevelManager
    {
        ICapacityLevelManager CapacityLevelManager { set; }
    }
}
