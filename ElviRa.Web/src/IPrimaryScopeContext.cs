/*
 * Exposes the primary scope as a token string.
 */
namespace ElviRa.Web;

public interface IPrimaryScopeContext
{
    string PrimaryScopeToken { get; }
}
