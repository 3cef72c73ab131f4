/*
 * Specifies the TestSuite dimension from the TestSuite and BaseAsset tables. It carries the name,
 * a nullable reference and asset state, and Project refers to it through TestSuiteKey.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class TestSuite : DimensionSpecification
        {
            public TestSuite()
                : base("TestSuite")
            {
                SourceTables = new[] { "TestSuite", "BaseAsset" };

                AddStringField("Name", "BaseAsset.Name");
                AddStringField("Reference", "TestSuite.Reference").Nullable();
                AddAssetState();
            }
        }
    }
}
