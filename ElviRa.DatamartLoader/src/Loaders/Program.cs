/*
 * Declares the Program label dimension, with ScopeLabel as its second base argument.
 */
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class Program : LabelDimensionSpecification
        {
            public Program()
                : base("Program", "ScopeLabel")
            {
            }
        }
    }
}
