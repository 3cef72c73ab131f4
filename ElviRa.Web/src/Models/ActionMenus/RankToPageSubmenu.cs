/*
 * Submenu listing one rank-to-page action per page, built from the shared ranking options; its own
 * Enabled follows the page-ranking flag.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using System.Collections.Generic;
    using System.Linq;

    public class RankToPageSubmenu : ISubmenu {
        private readonly RankSubmenu.Options _options;

        public RankToPageSubmenu(RankSubmenu.Options options) {
            _options = options;
        }

        private static IMenuNode CreateRankToPageAction(RankSubmenu.Options options, int page) {
            return new RankToPageAction(options,page);
        }

        #region ISubmenu Members

        /// <summary>
        /// Enumerates lazily and creates new actions on each read: TotalPages 3 gives pages 0, 1
        /// and 2, and TotalPages 0 gives an empty list.
        /// </summary>
        public IEnumerable<IMenuNode> Items {
            get { return Enumerable.Range(0, _options.TotalPages).Select(page => CreateRankToPageAction(_options, page)); }
        }

        /// <summary>
        /// Returns the first page's action cast to T; with no pages, First throws
        /// InvalidOperationException.
        /// </summary>
        public T GetDefaultActionItem<T>() {
            return (T)Items.First();
        }

        #endregion

        #region IMenuNode Members

        public string Tag {
            get { return "Link'Rank'Top'Page"; }
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            get { return _options.PageRankingEnabled; }
        }

        #endregion
    }
}
