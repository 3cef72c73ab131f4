/*
 * Menu item that ranks to the bottom of the list, fixing position Bottom and scope List in the
 * base constructor.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using Gadgets.Processors;

    public class RankToBottomOfListAction : RankActionItem {
        private readonly RankSubmenu.Options _options;

        public RankToBottomOfListAction(RankSubmenu.Options options) : base(RankPosition.Bottom, RankWithin.List) {
            _options = options;
        }

        public RankToBottomOfListAction() : base(RankPosition.Bottom, RankWithin.List) {
        }

        public override bool Visible {
            get { return true; }
        }

        /// <summary>
        /// Visible is constant, so the item always shows, while Enabled follows the options'
        /// ListRankingEnabled flag.
        /// </summary>
        public override bool Enabled {
            get { return _options.ListRankingEnabled; }
        }

        public override string Tag {
            get { return "Link'Rank'Bottom'List"; }
        }
    }
}
