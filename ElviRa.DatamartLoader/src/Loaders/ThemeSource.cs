/*
 * Declares the ThemeSource list dimension and passes Feature Group Source Values as its third base
 * argument.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class ThemeSource : ListDimensionSpecification
        {
            public ThemeSource()
                : base("ThemeSource", "ThemeSource", "Feature Group Source Values")
            {
            }
        }
    }
}
