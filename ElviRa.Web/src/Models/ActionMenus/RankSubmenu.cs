/*
 * A submenu for ranking the selected items. It is built from one Options object, which is stored
 * for the Enabled check and injected so that its six child item types can receive it when
 * resolved. The submenu is always visible and is enabled only when RankingEnabled is set.
 */
using System;

namespace ElviRa.Web.Models.ActionMenus
{
    public class RankSubmenu : SubmenuBase
    {
        /// <summary>
        /// The list, page and scope ranking flags start as true. The other properties start at
        /// their type defaults: false, 0 or null.
        /// </summary>
        public class Options
        {
            public bool RankingEnabled { get; set; }
            public int TotalPages { get; set; }
            public bool ScopedRanking { get; set; }
            public bool RankingVisible { get; set; }
            public bool RankWsjfEnabled { get; set; }
            public string GadgetPath { get; set; }

            private bool _listRankingEnabled = true;
            private bool _pageRankingEnabled = true;
            private bool _scopeRankingEnabled = true;
            public bool ListRankingEnabled { get { return _listRankingEnabled; } set { _listRankingEnabled = value; } }
            public bool PageRankingEnabled { get { return _pageRankingEnabled; } set { _pageRankingEnabled = value; } }
            public bool ScopeRankingEnabled { get { return _scopeRankingEnabled; } set { _scopeRankingEnabled = value; } }
        }

        public RankSubmenu(Options options)
            : base(ActionItemTypes)
        {
          _options = options;
          // Child types resolve lazily through Items, so they get these options even though the
          // injection happens after the base constructor has stored the types.
          Inject(options);
        }

        public override string Tag
        {
            get { return "Link'Rank"; }
        }

        public override bool Visible
        {
            get
            {
                return true;
            }
        }

        public override bool Enabled
        {
            get
            {
                return _options.RankingEnabled;
            }
        }

        /// <summary>
        /// Being static, this array is initialized before any constructor runs, even though it is
        /// declared below the constructor.
        /// </summary>
        static readonly Type[] ActionItemTypes = new[] { typeof(RankToTopOfScopeAction), typeof(RankToTopOfListAction), typeof(RankToPageSubmenu), typeof(RankToBottomOfListAction), typeof(RankToBottomOfScopeAction), typeof(RankWsjfAction) };
        private readonly Options _options;
    }
}
