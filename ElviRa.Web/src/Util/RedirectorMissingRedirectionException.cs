/*
 * Thrown when a hidden menu item has no page to redirect to.
 */
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Util
{
    public class RedirectorMissingRedirectionException : V1Exception
    {
        public RedirectorMissingRedirectionException(MenuItem menuItem)
            : base(string.Format("{0} is hidden without redirection page.", menuItem.ID))
        {
        }
    }
}
