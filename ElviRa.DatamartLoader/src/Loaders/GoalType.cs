/*
 * Declares the GoalType list dimension. Its second base argument, GoalCategory, differs from the
 * dimension name.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class GoalType : ListDimensionSpecification
        {
            public GoalType()
                : base("GoalType", "GoalCategory")
            {
            }
        }
    }
}
