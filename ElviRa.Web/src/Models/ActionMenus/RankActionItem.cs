/*
 * Rank items build their Href from the "rank" scheme and dot-joined parts. For example, the page
 * constructor with 3 gives "rank:" followed by Top, Page and 3 separated by dots.
 */
using ElviRa.Web.Gadgets.Processors;

namespace ElviRa.Web.Models.ActionMenus {
    public abstract class RankActionItem : SchemedActionItem {
        private const string Scheme = "rank";

        protected RankActionItem(RankPosition position, RankWithin within)
            : base(Scheme, position + "." + within) { }

        protected RankActionItem(int page)
            : base(Scheme, RankPosition.Top + "." + RankWithin.Page + "." + page) { }
    }
}
