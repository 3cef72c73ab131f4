/*
 * Declares the ProjectPlanningLevel list dimension, with PlanningLevel as its second base
 * argument.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders {
    public static partial class Dim {
        public class ProjectPlanningLevel : ListDimensionSpecification {
            public ProjectPlanningLevel() : base("ProjectPlanningLevel", "PlanningLevel") { }
        }
    }
}
