/*
 * Internal setter-only hook through which an IDataRetriever is supplied.
 */
using ElviRa.Web.Settings;

namespace ElviRa.Web.Injection
{
    internal interface INeedDataRetriever
    {
        IDataRetriever DataRetriever { set; }
    }
}
