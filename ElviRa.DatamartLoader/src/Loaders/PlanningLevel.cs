/*
 * Declares the PlanningLevel list dimension through the base constructor that takes two arguments.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders {
    public static partial class Dim {
        public class PlanningLevel : ListDimensionSpecification {
            public PlanningLevel() : base("PlanningLevel", "PlanningLevel Values") { }
        }
    }
}
