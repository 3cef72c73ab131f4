/*
 * Exposes the server base URL and the application's virtual path as read-only strings.
 */
namespace ElviRa.Web.Util
{
    public interface IWebApplicationProperties
    {
        string ServerBaseUrl { get; }
        string ApplicationVirtualPath { get; }
    }
}
