/*
 * Setter-only hook through which an IFilterMeta is supplied.
 */
using ElviRa.Web.Filters;

namespace ElviRa.Web.Injection
{
    public interface INeedFilterMeta
    {
        IFilterMeta FilterMeta { set; }
    }
}
