/*
 * Multiselect modal item built from "Epic", "RankByWsjfDialog" and an anonymous object carrying
 * the options' gadget path as path.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class RankWsjfAction : MultiselectMvcModalActionItem {
        private readonly RankSubmenu.Options _options;

        public RankWsjfAction(RankSubmenu.Options options) : base("Epic", "RankByWsjfDialog", new {path = options.GadgetPath}) {
            _options = options;
        }

        /// <summary>
        /// Visible and Enabled both read RankWsjfEnabled, so when it is false the item is hidden,
        /// not just disabled.
        /// </summary>
        public override bool Visible {
            get { return _options.RankWsjfEnabled; }
        }

        public override bool Enabled {
            get { return _options.RankWsjfEnabled; }
        }

        public override string Tag {
            get { return "Link'Rank'Wsjf"; }
        }
    }
}
