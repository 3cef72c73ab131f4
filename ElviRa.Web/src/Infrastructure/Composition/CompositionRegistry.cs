/*
 * Registers the web application's service implementations with the container. Most interfaces map
 * directly to a concrete type. The personal config repository comes from a named factory that
 * wraps a ConfigRepository in a memoizing repository and registers that repository with the shared
 * coordinator. IQuerySecurityRole is forwarded to Services, and RunSilent swaps in a non-updating
 * config table.
 */
using StructureMap;
using ElviRa.ServiceLocator;
using ElviRa.AssetRepository;
using ElviRa.AssetRepository.Bulk;
using ElviRa.DocumentStorage;
using ElviRa.Module.ProjectRoles;
using ElviRa.Web.Api;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Infrastructure.Composition
{
    using Services = ElviRa.Services;
    public class CompositionRegistry : Registry
    {
        public CompositionRegistry()
        {
            For<ITypeDefinition>().Use<TypeDefinition>();
            For<IAssetRepository>().Use<AssetRepository.AssetRepository>();
            For<IProcessYamlQuery>().Use<ProcessYamlQuery>();
            For<IProjectRolesQueryServices>().Use<ProjectRolesQueryServices>();
            For<IGlobalConfigRepository>().Use<ConfigRepository>();
            For<IPersonalConfigRepository>().Use("MemoizedPersonalConfigRepository", ctx =>
            {
                var cr = new ConfigRepository(ctx.GetInstance<IJsonSerializer>(),
                    ctx.GetInstance<IConfigTable>());
                var repository = new MemoizedPersonalConfigRepository(cr);
                // Every repository this factory creates is registered with the coordinator
                // singleton before it is returned.
                MemoizedPersonalConfigRepositoryCoordinator.Instance.Register(repository);
                return repository;
            });

            Forward<Services, IQuerySecurityRole>();

            if (AppSettings.RunSilent)
            {
                For<IConfigTable>().Use<NonupdatingConfigTable>();
            }
        }
    }
}
