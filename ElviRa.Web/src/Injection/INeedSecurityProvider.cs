/*
 * Setter-only hook through which an ISecurityProvider is supplied.
 */
namespace ElviRa.Web.Injection
{
    public interface INeedSecurityProvider
    {
        ISecurityProvider SecurityProvider { set; }
    }
}
