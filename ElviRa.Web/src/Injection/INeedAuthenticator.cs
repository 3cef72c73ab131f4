/*
 * Setter-only hook through which an IAuthenticator is supplied.
 */
using ElviRa.Security;

namespace ElviRa.Web.Injection
{
    public interface INeedAuthenticator
    {
        IAuthenticator Authenticator { set; }
    }
}
