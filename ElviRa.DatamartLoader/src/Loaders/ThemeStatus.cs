/*
 * Declares the ThemeStatus list dimension and passes Feature Group Status Values as its third base
 * argument.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class ThemeStatus : ListDimensionSpecification
        {
            public ThemeStatus()
                : base("ThemeStatus", "ThemeStatus", "Feature Group Status Values")
            {
            }
        }
    }
}
