/*
 * Setter-only hook through which a Request is supplied.
 */
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Injection
{
    public interface INeedRequest
    {
        Request Request { set; }
    }
}
