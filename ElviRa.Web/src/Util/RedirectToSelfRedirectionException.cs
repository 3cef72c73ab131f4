/*
 * Thrown when a hidden menu item's redirect target is the page being redirected from.
 */
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Util
{
    public class RedirectToSelfRedirectionException : V1Exception
    {
        public RedirectToSelfRedirectionException(MenuItem menuItem, Page page)
            : base(string.Format("{0} redirects to the original page ({1}).", menuItem.ID, page.ID))
        {
        }
    }
}
