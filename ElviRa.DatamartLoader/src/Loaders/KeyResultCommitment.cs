/*
 * Declares the KeyResultCommitment list dimension and passes that same string for both base
 * arguments.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders {
    public static partial class Dim {
        public class KeyResultCommitment : ListDimensionSpecification {
            public KeyResultCommitment() : base("KeyResultCommitment", "KeyResultCommitment") { }
        }
    }
}
