/*
 * Declares the epic test trend fact: source tables, an Epic-only row filter, the key slices with
 * their dimension references, and then the configured custom slices and measures.
 */
using ElviRa.Morpheus.Configuration;
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders {
	public static partial class Fact {
		public class EpicTest : FactSpecification {
			public EpicTest(ICustomConfiguration customConfiguration, IDimensionRegistry dimensions)
				: base(dimensions) {
				FactName = "EpicTest";
				SourceTables = new[] { "Test", "Workitem", "BaseAsset" };
				Description = "Epic Test Trends";
				// Keeps only rows whose Workitem.ParentID matches an Epic ID, so workitems without
				// an Epic parent are excluded.
				WhereClause = "where exists (select 1 from Epic where Epic.ID = Workitem.ParentID)";
				AddDateSlice();
				Slice("WorkitemKey").From("Workitem.ID").IsInPrimaryKey();
				AddAssetTypeSlice("Workitem.AssetType");
				Slice("EpicKey").From("Workitem.ParentID").References<Dim.Epic>().Description("Epic Filter");
				// Reads the same Workitem.ID as WorkitemKey, but resolves it through the secondary
				// workitem dimension.
				Slice("SecondaryWorkitemKey").From("Workitem.ID").References<Dim.SecondaryWorkitem>();
				Slice("ProjectKey").From("Workitem.ScopeID").References<Dim.Project>().Description("Project Filter");
				Slice("TestTypeKey").From("Test.CategoryID").References<Dim.TestType>();
				Slice("TestStatusKey").From("Test.StatusID").References<Dim.TestStatus>();
				AddAssetStateSlice("SecondaryAssetStateKey", "BaseAsset.AssetState");

				// Runs after the built-in slices and reads custom entries under "Fact.Test".
				AddCustomSlicesAndMeasures(customConfiguration, "Fact.Test");
			}
		}
	}
}
