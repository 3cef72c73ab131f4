/*
 * Declares the MemberGroup label dimension. Its second base argument is MemberLabel rather than
 * its own name.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class MemberGroup : LabelDimensionSpecification
        {
            public MemberGroup()
                : base("MemberGroup", "MemberLabel")
            {
            }
        }
    }
}
