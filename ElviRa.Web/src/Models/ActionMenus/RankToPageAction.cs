/*
 * Menu item that ranks to one page, keeping the zero-based page index it also gives to the base.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class RankToPageAction : RankActionItem {
        private readonly RankSubmenu.Options _options;
        private readonly int _page;

        public RankToPageAction(RankSubmenu.Options options, int page) : base(page) {
            _options = options;
            _page = page;
        }

        public override bool Visible {
            get { return true; }
        }

        public override bool Enabled {
            get { return _options.PageRankingEnabled; }
        }

        /// <summary>
        /// The tag is one-based: page 0 yields "Link'Rank'Page'1", page 2 yields
        /// "Link'Rank'Page'3".
        /// </summary>
        public override string Tag {
            get { return "Link'Rank'Page'" + (_page + 1); }
        }
    }
}
