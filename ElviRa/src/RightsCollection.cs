/*
 * A NamedBitCollection subtype that adds nothing beyond two pass-through constructors.
 */
namespace ElviRa
{
    public class RightsCollection : NamedBitCollection
    {
        public RightsCollection()
        {
        }

        public RightsCollection(NamedBitCollection collection) : base(collection)
        {
        }
    }
}
