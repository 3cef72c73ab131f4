using System;
using System.Collections.Generic;
using System.Reflection;
using ElviRa.Meta;
using Xunit;

// Mono's runtime was seen to crash loading assemblies from test classes run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElviRa.Domain.Tests {
	public class MetaMetaTests {
		static IMetaModel LoadMetaMetaModel() {
			var load = typeof(MetaModelHelper).GetMethod("LoadMetaMetaModel", BindingFlags.NonPublic | BindingFlags.Static);
			return (IMetaModel)load.Invoke(null, new object[] { TimeZoneInfo.Utc });
		}

		[Fact]
		public void MetaModel2ReadsTheStoredMetaThroughTheEmbeddedMetaMeta() {
			IMetaModel metaMeta = LoadMetaMetaModel();
			var store = new SqlCapturingStore();

			// Every asset type, attribute, relation, rule, operation and event query of the load
			// is built from the meta-meta model; one batch per query reaches the store.
			var model = new MetaModel2(metaMeta, new Dictionary<string, string>(), DB.Null, TimeZoneInfo.Utc);
			model.LoadMeta(store);

			// Asset types are read in stored order, so that each base comes before its derived types.
			Assert.Contains(store.Scripts, sql => sql.Contains("from dbo.[AssetType_Now] _0\norder by _0.[Order]"));
			Assert.Contains(store.Scripts, sql => sql.Contains("from dbo.[SyntheticAttributeDefinition_Now]") && sql.Contains(".[Calculation]"));
			Assert.Same(metaMeta.GetAssetType("AssetType"), metaMeta.GetAttributeDefinition("AttributeDefinition.Asset").RelatedAssetType);
		}
	}
}
