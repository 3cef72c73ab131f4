using StructureMap.Configuration.DSL;
using ElviRa.ServiceLocator;
using ElviRa.Search;

namespace ElviRa.Config {
    /// <summary>
    /// Registers types by default naming conventions and maps the search builder explicitly.
    /// </summary>
    public class ModelRegistry : Registry {
        public ModelRegistry() {
            Scan(scanner => {
                scanner.IgnoreStructureMapAttributes();
                scanner.WithDefaultConventions();
                scanner.TheCallingAssembly();
            });

            For<ISearchQueryBuilder>().Use<SearchQueryBuilder>();
        }
    }
}
