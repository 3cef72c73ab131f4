/*
 * Configures StructureMap for this assembly: it scans the calling assembly with default
 * conventions and adds an explicit mapping from ISearchQueryBuilder to SearchQueryBuilder.
 */
using StructureMap;
using ElviRa.ServiceLocator;
using ElviRa.Search;

namespace ElviRa.Config {
    public class ModelRegistry : Registry {
        public ModelRegistry() {
            Scan(scanner => {
                scanner.WithDefaultConventions();
                scanner.TheCallingAssembly();
            });

            For<ISearchQueryBuilder>().Use<SearchQueryBuilder>();
        }
    }
}
