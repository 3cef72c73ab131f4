/*
 * Declares the IssueStatus list dimension with that same string as both base constructor
 * arguments.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class IssueStatus : ListDimensionSpecification
        {
            public IssueStatus()
                : base("IssueStatus", "IssueStatus")
            {
            }
        }
    }
}
