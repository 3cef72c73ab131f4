/*
 * Adds no members and behaves as GadgetWidget under its own type.
 */
namespace ElviRa.Web
{
    public class InlineGadgetWidget : GadgetWidget
    {
    }
}
