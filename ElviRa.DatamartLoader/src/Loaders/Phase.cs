/*
 * Declares the Phase list dimension. It passes Phase twice and Phase Values as the third base
 * argument.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class Phase : ListDimensionSpecification
        {
            public Phase()
                : base("Phase", "Phase", "Phase Values")
            {
            }
        }
    }
}
