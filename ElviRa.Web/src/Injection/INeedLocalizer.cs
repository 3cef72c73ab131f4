/*
 * Setter-only hook through which an ILocalizer is supplied.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Injection
{
    public interface INeedLocalizer
    {
        ILocalizer Localizer { set; }
    }
}
