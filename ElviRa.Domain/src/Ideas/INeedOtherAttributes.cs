/*
 * Lets an implementer report the extra attributes it needs, as an AttributeSelection.
 */
namespace ElviRa.Domain.Ideas
{
    public interface INeedOtherAttributes
    {
        AttributeSelection GetNeededAttributes();
    }
}
