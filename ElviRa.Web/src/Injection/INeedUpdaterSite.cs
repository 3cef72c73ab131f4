/*
 * Setter-only hook through which an IUpdaterSite is supplied.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Injection
{
    public interface INeedUpdaterSite
    {
        IUpdaterSite UpdaterSite { set; }
    }
}
