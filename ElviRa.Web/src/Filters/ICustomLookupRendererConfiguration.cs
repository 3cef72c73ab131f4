/*
 * Renderer configuration with its own lookup value array, kept as a type separate from the static
 * lookup one.
 */
namespace ElviRa.Web.Filters
{
    public interface ICustomLookupRendererConfiguration : IClientRendererConfiguration
    {
        LookupValueInfo[] value { get; }
    }
}
