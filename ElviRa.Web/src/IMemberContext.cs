/*
 * Exposes the member context as a token string.
 */
namespace ElviRa.Web;

public interface IMemberContext
{
    string Token { get; }
}
