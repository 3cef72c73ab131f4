/*
 * Setter-only hook through which an IQueryModifierRetriever is supplied.
 */
using ElviRa.Web.Filters;

namespace ElviRa.Web.Injection
{
    public interface INeedQueryModifierRetriever
    {
        IQueryModifierRetriever QueryModifierRetriever { set; }
    }
}
