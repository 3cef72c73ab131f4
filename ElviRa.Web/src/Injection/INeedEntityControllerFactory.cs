/*
 * Setter-only hook through which an IEntityControllerFactory is supplied.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Injection
{
    public interface INeedEntityControllerFactory
    {
        IEntityControllerFactory EntityControllerFactory { set; }
    }
}
