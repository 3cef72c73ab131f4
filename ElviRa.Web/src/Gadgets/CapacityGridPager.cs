/*
 * Four-button pager for the capacity grid. The outer buttons move by a whole window less one
 * timebox and the inner buttons move by one; the back buttons are disabled at the beginning and
 * the forward buttons at the end.
 */
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
    public class CapacityGridPager : BasePager
    {
        public CapacityGridPager(bool atBeginning, bool atEnd, int windowSize, string backOnePageTitle, string backOneItemTitle, string forwardOnePageTitle, string forwardOneItemTitle, IScriptSite scriptSite)
            : base("pager buttoncontainer")
        {
            // With windowSize 5 the delta is 4, so "prev" sends -4 and "next" sends +4, and one
            // timebox of the old window stays in view.
            var pageWindowDelta = windowSize - 1;

            AddControl(CreatePagerButton("prev", !atBeginning, -pageWindowDelta, scriptSite, backOnePageTitle));
            AddControl(CreatePagerButton("first", !atBeginning, -1, scriptSite, backOneItemTitle));
            AddControl(CreatePagerButton("last", !atEnd, 1, scriptSite, forwardOneItemTitle));
            AddControl(CreatePagerButton("next", !atEnd, pageWindowDelta, scriptSite, forwardOnePageTitle));
        }
    }
}
