/*
 * Declares the ValueStream label dimension with that string for both base arguments.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders {
    public static partial class Dim {
        public class ValueStream : LabelDimensionSpecification {
            public ValueStream() : base("ValueStream", "ValueStream") { }
        }
    }
}
