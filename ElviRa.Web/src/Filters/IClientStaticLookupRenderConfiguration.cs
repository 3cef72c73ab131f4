/*
 * Renderer configuration that also carries a fixed array of lookup values.
 */
using System.Web;

namespace ElviRa.Web.Filters
{
    public interface IClientStaticLookupRenderConfiguration : IClientRendererConfiguration
    {
        LookupValueInfo[] value { get; }

    }
}
