/*
 * Setter-only hook through which an IUrlResolver is supplied.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.Injection
{
    public interface INeedUrlResolver
    {
        IUrlResolver UrlResolver { set; }
    }
}
