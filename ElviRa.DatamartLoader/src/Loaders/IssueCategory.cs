/*
 * Declares the IssueCategory list dimension and passes that same string as both base constructor
 * arguments.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class IssueCategory : ListDimensionSpecification
        {
            public IssueCategory()
                : base("IssueCategory", "IssueCategory")
            {
            }
        }
    }
}
