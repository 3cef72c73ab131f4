/*
 * Declares the StoryType list dimension. Its second base argument, StoryCategory, differs from its
 * name.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class StoryType : ListDimensionSpecification
        {
            public StoryType()
                : base("StoryType", "StoryCategory")
            {
            }
        }
    }
}
