/*
 * Menu item that ranks to the top of the list, passing Top and RankWithin.List to the base.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using Gadgets.Processors;

    public class RankToTopOfListAction : RankActionItem {
        private readonly RankSubmenu.Options _options;

        public RankToTopOfListAction(RankSubmenu.Options options) : base(RankPosition.Top, RankWithin.List) {
            _options = options;
        }

        public override bool Visible {
            get { return true; }
        }

        /// <summary>
        /// Always visible; Enabled follows only ListRankingEnabled from the options given at
        /// construction.
        /// </summary>
        public override bool Enabled {
            get { return _options.ListRankingEnabled; }
        }

        public override string Tag {
            get { return "Link'Rank'Top'List"; }
        }
    }
}
