/*
 * Runs before application start through the WebActivatorEx pre-start attribute. Registers a
 * virtual path provider that serves embedded resources from the referenced module assemblies.
 */
using System.Linq;
using System.Reflection;
using System.Web.Compilation;
using System.Web.Hosting;
using ElviRa.Utility.Extensions;

[assembly: WebActivatorEx.PreApplicationStartMethod(typeof(ElviRa.Web.EmbeddedResourceVirtualPathProviderStart), "Start")]

namespace ElviRa.Web
{
    public static class EmbeddedResourceVirtualPathProviderStart
    {
        public static void Start()
        {
            // Only referenced assemblies whose name begins with "ElviRa.Module" (ordinal
            // comparison) are scanned.
            var modules = BuildManager.GetReferencedAssemblies().Cast<Assembly>().Where(a => a.GetName().Name.StartsWithOrdinal("ElviRa.Module"));
            // ToArray fixes the assembly list at start-up. Assemblies loaded later are not served.
            HostingEnvironment.RegisterVirtualPathProvider(new EmbeddedResourceVirtualPathProvider.Vpp(modules.ToArray()));
        }
    }
}
