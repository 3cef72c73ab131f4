/*
 * Loads modules by resolving every IModule the resolver can supply. ToArray forces the sequence to
 * be enumerated so that each module is actually created.
 */
using System.Linq;
using ElviRa.Infrastructure.Composition;
using ElviRa.Shared;

namespace ElviRa.Web.Infrastructure.Composition
{
    public class ModuleLoader
    {
        private readonly ElviRaResolver _resolver;

        public ModuleLoader(ElviRaResolver resolver)
        {
            _resolver = resolver;
        }

        public void LoadModules()
        {
            // need to call ToArray or else they don't load!?!?
            var modules = _resolver.GetAllPossible<IModule>().ToArray();
        }
    }
}
