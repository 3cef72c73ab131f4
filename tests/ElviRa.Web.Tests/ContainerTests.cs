using ElviRa.Shared;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using Xunit;

namespace ElviRa.Web.Tests {
	public class ContainerTests {
		// Application_Start builds the whole StructureMap container (ElviRaResolver), and services
		// that need no database resolve from it.
		[Fact]
		public void ResolverBuildsAndResolvesServicesWithoutADatabase() {
			var resolver = new ElviRaResolver();
			Assert.IsType<AssetIconService>(resolver.Resolve<IAssetIconService>());
			Assert.IsType<TypeDefinition>(resolver.Resolve<ITypeDefinition>());
		}
	}
}
