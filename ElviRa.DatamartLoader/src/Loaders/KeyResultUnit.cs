/*
 * Declares the KeyResultUnit list dimension and passes that same string for both base arguments.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders {
    public static partial class Dim {
        public class KeyResultUnit : ListDimensionSpecification {
            public KeyResultUnit() : base("KeyResultUnit", "KeyResultUnit") { }
        }
    }
}
