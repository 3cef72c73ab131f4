/*
 * Authentication state and actions: the logged-in flag, ticket, single sign-on identity names,
 * federated module flag and authorization exception, plus login with credentials and a remember
 * flag, login without delegated auth, plain login, and logout.
 */
using ElviRa.Security;

namespace ElviRa.Web;

public interface ISecurity
{
    bool IsLoggedIn { get; }
    Ticket Ticket { get; }
    bool IsSingleSignOn { get; }
    bool AllowLogout { get; }
    string SSOIdentityName { get; }
    string SSORawIdentityName { get; }
    bool IsFederatedAuthModuleActive { get; }
    SecurityException AuthorizationException { get; }

    #region Authentication methods

    void Login(string username, string password, bool remember);
    void LoginWithoutDelegated();
    void Login();
    void Logout();

    #endregion
}
