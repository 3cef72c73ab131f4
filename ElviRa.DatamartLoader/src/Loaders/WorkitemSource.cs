/*
 * Declares the WorkitemSource list dimension. Its second base argument, StorySource, differs from
 * the dimension name.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class WorkitemSource : ListDimensionSpecification
        {
            public WorkitemSource()
                : base("WorkitemSource", "StorySource")
            {
            }
        }
    }
}
