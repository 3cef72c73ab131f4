/*
 * Declares a lookup that returns the currently logged-in member as a string.
 */
namespace ElviRa.MemberServices
{
    public interface IRetrieveLoggedIn
    {
        string CurrentlyLoggedIn();
    }
}
