using ElviRa.Config;
using ElviRa.Model;
using ElviRa.Search;
using StructureMap;
using Xunit;

namespace ElviRa.Domain.Tests {
	public class ModelRegistryTests {
		[Fact]
		public void TheWebResolversRegistryServesTheModelTypes() {
			// As the web application's resolver includes it, next to its own meta model.
			var container = new Container(config => {
				config.IncludeRegistry<ModelRegistry>();
				config.For<INameResolver>().Use(new ElviRa.Meta.MetaModel(System.TimeZoneInfo.Utc));
			});

			Assert.IsType<SearchQueryBuilder>(container.GetInstance<ISearchQueryBuilder>());
			Assert.IsType<OidBuilder>(container.GetInstance<IOidBuilder>());
		}
	}
}
