/*
 * Declares the StoryRisk list dimension from WorkitemRisk, described as Story Complexity Values.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class StoryRisk : ListDimensionSpecification
        {
            public StoryRisk()
                : base("StoryRisk", "WorkitemRisk", "Story Complexity Values")
            {
            }
        }
    }
}
