/*
 * Resolves a RenderMode against a fallback: any value but Default passes through unchanged.
 */
namespace ElviRa.Web.Util
{
    internal static class RenderModeExtensions
    {
        internal static RenderMode DefaultedTo(this RenderMode value, RenderMode @default)
        {
            return value != RenderMode.Default ? value : @default;
        }
    }
}
