/*
 * A multiselect menu item that opens the InactivateWorkitems popup view, handing its path to the
 * base class, with a fixed tag and no conditions on when it shows.
 */
using ElviRa.Web.Config;
using ElviRa.Models.Configuration;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.ActionMenus
{
    public class InactivateMultiAction : MultiselectPopupActionItem
    {
        private readonly IContextManager _ctx;
        private readonly IDataRetriever _dataRetriever;

        /// <summary>
        /// The base constructor receives the popup view path opened when this action is chosen.
        /// </summary>
        public InactivateMultiAction(IContextManager ctx, IDataRetriever dataRetriever)
            : base("Widgets/Popups/InactivateWorkitems")
        {
            _ctx = ctx;
            _dataRetriever = dataRetriever;
        }

        /// <summary>
        /// Always enabled and visible, unlike QuickCloseMultiAction, which takes the same
        /// dependencies and gates on them.
        /// </summary>
        public override bool Enabled { get { return true; } }

        public override bool Visible { get { return true; } }

        public override string Tag
        {
            // Uses the same Link' prefix as the other multiselect actions' tags.
            get { return "Link'Inactivate"; }
        }
    }
}
