/*
 * Setter-only hook through which the logged-in user's Oid is supplied.
 */
namespace ElviRa.Web.Injection
{
    public interface INeedLoggedInUser
    {
        Oid LoggedInUser { set; }
    }
}
