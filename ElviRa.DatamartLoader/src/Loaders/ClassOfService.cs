/*
 * Declares the ClassOfService list dimension and passes that same string for both base arguments.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders {
    public static partial class Dim {
        public class ClassOfService : ListDimensionSpecification {
            public ClassOfService() : base("ClassOfService", "ClassOfService") { }
        }
    }
}
