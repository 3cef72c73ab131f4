/*
 * Exposes the default scope as a token string.
 */
namespace ElviRa.Web;

public interface IDefaultScopeContext
{
    string Token { get; }
}
