/*
 * Sets up the Ninject bindings for the loader and builds the kernel that resolves them. Load
 * registers shared singletons such as the table registry, views, purge setting and logger. It then
 * picks the load reporter and analytics services from AnalyticsMetadata.IsEnabled.
 * BuildStandardKernel binds the parsed options first and loads the modules found in the currently
 * loaded assemblies. It then binds the kernel as its own resolution root, so objects such as
 * LoaderFactory can resolve and inject dependencies at run time.
 */
using System;
using ahService;
using log4net;
using Ninject;
using Ninject.Modules;
using Ninject.Syntax;
using ElviRa.Morpheus.Analytics;
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Loaders;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus {
	public class ContainerConfiguration : NinjectModule {
		public override void Load() {
			Bind<Moment>().ToSelf().InSingletonScope();

			Bind<ILoaderFactory>().To<LoaderFactory>();
			Bind<ICustomConfiguration>().To<DiscoveredCustomConfiguration>();
			Bind<ITableRegistry>().To<TableRegistry>().InSingletonScope();
			Bind<IDimensionRegistry>().To<TableRegistry>().InSingletonScope();
			Bind<DescriptorRegistry>().To<AdHocDescriptorRegistry>().InSingletonScope();
			Bind<Foreigner>().ToSelf().InSingletonScope();
			Bind<Views>().ToSelf().InSingletonScope();
			Bind<IViewRegistry>().To<Views>().InSingletonScope();
			Bind<ILog>().ToMethod(LogFactory.ConfigureAndBuildLogger).InSingletonScope();
			Bind<Timezone>().To<AppSettingsTimezone>();
			Bind<PurgeSetting>().ToSelf().InSingletonScope();

			// With analytics enabled, the ad hoc interface and metadata are bound as constants, so
			// the metadata object is built while this module loads rather than when first
			// requested.
			if (AnalyticsMetadata.IsEnabled) {
				// ultimate
				Bind<ILoadReporter>().To<UltimateLoadReporter>().InSingletonScope();
				Bind<IAnalyticsMetadata>().To<AnalyticsMetadata>();
				Bind<ahInterface.ahInterface>().ToConstant(new ahInterface.ahInterface("."));
				Bind<ahMetadata>().ToConstant(AdHocMetadataFactory.BuildMetadata());
				Bind<AdHoc>().ToSelf().InSingletonScope();
			}
			else {
				// enterprise
				Bind<ILoadReporter>().To<LoadReporter>().InSingletonScope();
				Bind<IAnalyticsMetadata>().To<NoOpAnalyticsMetadata>();
			}
		}

		public static StandardKernel BuildStandardKernel(Options options) {
			var serviceLocator = new StandardKernel();
			serviceLocator.Bind<Options>().ToConstant(options);
			serviceLocator.Load(AppDomain.CurrentDomain.GetAssemblies());
			serviceLocator.Bind<IResolutionRoot>().ToConstant(serviceLocator);
			// Rebind replaces the kernel's existing IKernel binding instead of adding a second,
			// competing one.
			serviceLocator.Rebind<IKernel>().ToConstant(serviceLocator);
			return serviceLocator;
		}
	}
}
