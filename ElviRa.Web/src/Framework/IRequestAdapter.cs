/*
 * Reads a request value by string key.
 */
namespace ElviRa.Web.Framework
{
    public interface IRequestAdapter
    {
        string GetValue(string key);
    }
}
