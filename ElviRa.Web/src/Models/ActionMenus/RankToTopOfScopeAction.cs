/*
 * Menu item that ranks to the top within the project, passing Top and RankWithin.Project to the
 * base.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using Gadgets.Processors;

    public class RankToTopOfScopeAction : RankActionItem {
        private readonly RankSubmenu.Options _options;

        public RankToTopOfScopeAction(RankSubmenu.Options options) : base(RankPosition.Top, RankWithin.Project) {
            _options = options;
        }

        public override bool Visible {
            get { return true; }
        }

        /// <summary>
        /// Both ScopedRanking and ScopeRankingEnabled must be true; either one false disables the
        /// item while it stays visible.
        /// </summary>
        public override bool Enabled {
            get { return _options.ScopedRanking && _options.ScopeRankingEnabled; }
        }

        public override string Tag {
            get { return "Link'Rank'Top'Scope"; }
        }
    }
}
