/*
 * Menu item that ranks to the bottom within the project, passing Bottom and RankWithin.Project to
 * the base.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using Gadgets.Processors;

    public class RankToBottomOfScopeAction : RankActionItem {
        private readonly RankSubmenu.Options _options;

        public RankToBottomOfScopeAction(RankSubmenu.Options options) : base(RankPosition.Bottom, RankWithin.Project) {
            _options = options;
        }

        public override bool Visible {
            get { return true; }
        }

        /// <summary>
        /// Enabled needs both flags: ScopedRanking false disables the item even when
        /// ScopeRankingEnabled is true.
        /// </summary>
        public override bool Enabled {
            get { return _options.ScopedRanking && _options.ScopeRankingEnabled; }
        }

        public override string Tag {
            get { return "Link'Rank'Bottom'Scope"; }
        }
    }
}
