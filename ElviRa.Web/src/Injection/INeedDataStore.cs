/*
 * Setter-only hook through which an IDataStore is supplied.
 */
using ElviRa.Data;

namespace ElviRa.Web.Injection
{
    public interface INeedDataStore
    {
        IDataStore DataStore { set; }
    }
}
