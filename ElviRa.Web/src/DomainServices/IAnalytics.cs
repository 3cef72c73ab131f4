/*
 * Analytics settings: an enabled flag, base URL, signing key, and username, member and project
 * keys.
 */
namespace ElviRa.Web.DomainServices;

public interface IAnalytics
{
    bool IsEnabled { get; }
    string BaseUrl { get; }
    string SigningKey { get; }
    string Username { get; }
    string MemberKey { get; }
    string ProjectKey { get; }
}
