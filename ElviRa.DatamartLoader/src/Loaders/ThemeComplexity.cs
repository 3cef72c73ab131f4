/*
 * Declares the ThemeComplexity list dimension from WorkitemRisk, the same argument StoryRisk uses,
 * and excludes it from ad hoc use.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class ThemeComplexity : ListDimensionSpecification
        {
            public ThemeComplexity()
                : base("ThemeComplexity", "WorkitemRisk")
            {
                ExcludeFromAdHoc();
            }
        }
    }
}
