/*
 * Declares the ThemeType list dimension from ThemeCategory, with Feature Group Type Values as its
 * third base argument.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class ThemeType : ListDimensionSpecification
        {
            public ThemeType()
                : base("ThemeType", "ThemeCategory", "Feature Group Type Values")
            {
            }
        }
    }
}
