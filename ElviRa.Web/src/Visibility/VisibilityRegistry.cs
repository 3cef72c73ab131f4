/*
 * Registers the visibility services with StructureMap and defines a profile that delegates to the
 * system profile's "LicenseManager" entry.
 */
using StructureMap;
using ElviRa.Profile;
using ElviRa.Web.Models.Visibility;
using ElviRa.Web.Config;
using ElviRa.Web.Config.Profile;

namespace ElviRa.Web.Visibility {
	public class VisibilityProfile : DelegatingProfile {
		public VisibilityProfile(SystemProfile system) : base(system["LicenseManager"]) { }
	}


	public class VisibilityRegistry : StructureMap.Registry {
		public VisibilityRegistry() {
			For<IVisibilityManager>().Singleton().Use<VisibilityManager>();
			For<ElviRa.Visibility.VizConfigReference>().Singleton().Use<ElviRa.Visibility.VizConfigReference>();
			// The checker comes from the singleton reference's Get() once per HTTP request, or
			// once per thread outside a request, so a request keeps one configuration throughout.
			For<ElviRa.Visibility.IVizConfigChecker>()
				.HybridHttpOrThreadLocalScoped()
				.Use(ctx => ctx.GetInstance<ElviRa.Visibility.VizConfigReference>().Get());
			For<ElviRa.Visibility.IVizConfigUpdater>().Use<ElviRa.Visibility.VizConfigUpdater>();

			For<IListValueVisibilityConfiguration>().Use<ListValueVisibilityConfiguration>();

			// Open generic: IVisibility of any T resolves to Visibility of the same T.
			For(typeof(IVisibility<>))
				.HybridHttpOrThreadLocalScoped()
				.Use(typeof(Visibility<>));

			For<INamedFeatureVisibilityStore>()
				.HybridHttpOrThreadLocalScoped()
				.Use<NamedFeatureVisibilityStore>();
		}
	}
}
