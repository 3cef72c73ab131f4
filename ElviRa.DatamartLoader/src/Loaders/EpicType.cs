/*
 * Declares the EpicType list dimension. Its second base argument, EpicCategory, differs from the
 * dimension name.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class EpicType : ListDimensionSpecification
        {
            public EpicType()
                : base("EpicType", "EpicCategory")
            {
            }
        }
    }
}
