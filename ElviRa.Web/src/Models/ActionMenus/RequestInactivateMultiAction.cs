/*
 * Multiselect entry that opens the InactivateRequests popup for the selected requests; it is
 * always shown and enabled.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class RequestInactivateMultiAction : MultiselectPopupActionItem {
        private readonly Config.IContextManager _ctx;
        private readonly IDataRetriever _dataRetriever;
        /// <summary>
        /// Passes the popup path to the base class, which supplies the link.
        /// </summary>
        public RequestInactivateMultiAction(Config.IContextManager ctx, IDataRetriever dataRetriever)
            : base("Widgets/Popups/InactivateRequests")
        {
            _ctx = ctx;
            _dataRetriever = dataRetriever;
        }

        public override bool Visible {
            get { return true; }
        }

        public override bool Enabled {
            get { return true; }
        }

        public override string Tag {
            get { return "Link'Inactivate"; }
        }
    }
}
