/*
 * Reports a single system setting: whether closed scopes are shown.
 */
namespace ElviRa.Web.Filters
{
    public interface ISystemContext
    {
        bool ShowClosedScopes();
    }
}
