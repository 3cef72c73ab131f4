/*
 * Specifies the Scheme dimension from the Scheme table, with one Name column read from an
 * unqualified Name source.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders {
    public static partial class Dim {
        public class Scheme : DimensionSpecification {
            public Scheme() : base("Scheme") {
                SourceTables = new[] { "Scheme" };
                AddStringField("Name", "Name");
            }
        }
    }
}
