/*
 * Shows the not-visible message and adds nothing to its base class.
 */
namespace ElviRa.Web.Gadgets {
    public class MyHomeInvalidContextGadget : NotVisibleMessageGadget { }
}
