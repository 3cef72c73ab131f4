/*
 * Transforms a text string and returns the result.
 */
namespace ElviRa.Web.Helpers
{
    public interface IAutoHyperlink
    {
        string Transform(string text);
    }
}
