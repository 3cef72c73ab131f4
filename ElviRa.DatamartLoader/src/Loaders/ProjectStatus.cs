/*
 * Declares the ProjectStatus list dimension. Its second base argument, ScopeStatus, differs from
 * the dimension name.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class ProjectStatus : ListDimensionSpecification
        {
            public ProjectStatus()
                : base("ProjectStatus", "ScopeStatus")
            {
            }
        }
    }
}
