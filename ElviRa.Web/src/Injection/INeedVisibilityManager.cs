/*
 * Setter-only hook through which an IVisibilityManager is supplied.
 */
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Injection
{
    public interface INeedVisibilityManager
    {
        IVisibilityManager VisibilityManager { set; }
    }
}
