/*
 * Setter-only hook through which an IFilterApplicatorRetriever is supplied.
 */
using ElviRa.Web.Filters;

namespace ElviRa.Web.Injection
{
    public interface INeedFilterApplicatorRetriever
    {
        IFilterApplicatorRetriever FilterApplicatorRetriever { set; }
    }
}
