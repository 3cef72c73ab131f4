/*
 * Declares the TestType list dimension. Its second base argument, TestCategory, differs from the
 * dimension name.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class TestType : ListDimensionSpecification
        {
            public TestType()
                : base("TestType", "TestCategory")
            {
            }
        }
    }
}
