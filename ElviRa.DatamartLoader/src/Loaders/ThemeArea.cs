/*
 * Declares the ThemeArea label dimension with ThemeLabel as second argument and excludes it from
 * ad hoc use.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class ThemeArea : LabelDimensionSpecification
        {
            public ThemeArea()
                : base("ThemeArea", "ThemeLabel")
            {
                ExcludeFromAdHoc();
            }
        }
    }
}
