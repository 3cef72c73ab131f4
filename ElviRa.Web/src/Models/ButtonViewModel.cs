/*
 * Bare fields describing a rendered button's link, target, label and disabled state.
 */
namespace ElviRa.Web.Models
{
    public class ButtonViewModel
    {
        public string Href;
        public bool Disabled;
        public string Target;
        public string Text;
    }
}
