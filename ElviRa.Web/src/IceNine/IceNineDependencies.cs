/*
 * Configures the StructureMap container with four MVC controllers under short names and with the
 * web layer's service implementations and their lifetimes. Most services keep the container's
 * default lifetime. The ideas service is scoped per HTTP request or per thread, the column manager
 * is one shared instance, and the two caches live for a single HTTP request.
 */
using System.Web.Mvc;
using StructureMap;
using ElviRa.Domain.Ideas;
using ElviRa.Retrieval;
using ElviRa.Web.Controllers;
using ElviRa.Web.ControlManager.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.DomainServices.Budgets;
using ElviRa.Web.Framework;
using ElviRa.Web.IceNine.Models;
using ElviRa.Web.Models.Budget;
using ElviRa.Web.Models.Visibility;
using ElviRa.Web.Persistence;
using ElviRa.Web.Tools;

namespace ElviRa.Web.IceNine {

    public static class IceNineDependencies {

        public static void Register(ConfigurationExpression config) {
            RegisterController<HomeController>(config);
            RegisterController<IdeaForumSecurityController>(config);
            RegisterController<IdeaController>(config);
            RegisterController<RegressionSuiteController>(config);

            config.For<IRequestAdapter>()
                  .Use<RequestAdapter>();

            config.For<IIdeasService>()
                  .HybridHttpOrThreadLocalScoped()
                  .Use<IdeasService>();

            config.For<IDatabase>()
                .Use<Database>();

            config.For<IMappingBuilder>()
                .Use<MappingBuilder>();

            config.For<IHTTPAgent>()
                .Use<HTTPAgent>();

            config.For<IAssetPermalinkResolver>()
                .Use<AssetPermalinkResolver>();

            config.For<IMemberContext>()
                .Use<ContextManagerMemberContextWrapper>();

            config.For<IColumnManager>()
                .Singleton()
                .Use<ColumnManager>();

            config.For<IDefaultScopeContext>()
                .Use<ContextManagerDefaultScopeContextWrapper>();

            config.For<IPrimaryScopeContext>()
                .Use<ContextManagerPrimaryScopeContextWrapper>();

            config.For<IGlobalFieldConfigurationService>()
                  .Use<GlobalFieldConfigurationService>();

            config.For<IRequiredFieldConfigurationService>()
                  .Use<RequiredFieldConfigurationService>();

            config.For<IProjectFieldConfigurationService>()
                  .Use<ProjectFieldConfigurationService>();

            // Each closed form of IAllocationService maps to its own implementation, so the
            // allocation source type decides which service is used.
            config.For<IAllocationService<ScopeAllocationSource>>()
                  .Use<ProjectService>();

            config.For<IAllocationService<StrategicThemeAllocationSource>>()
                  .Use<StrategicThemeService>();

            config.For<IStatusIndicatorColumnCache>()
                .HttpContextScoped()
                .Use<StatusIndicatorColumnCache>();

            config.For<ITagColorCache>()
                .HttpContextScoped()
                .Use<TagColorCache>();
        }

        /// <summary>
        /// Adds T as a named Controller instance; Replace removes every occurrence of "Controller"
        /// in the name, so HomeController is registered under Home.
        /// </summary>
        private static void RegisterController<T>(ConfigurationExpression config) where T : Controller {
            var key = typeof(T).Name.Replace("Controller", "");
            config.For<Controller>().AddInstances(
                instances => instances.Type<T>().Named(key)
            );
        }

    }

}
