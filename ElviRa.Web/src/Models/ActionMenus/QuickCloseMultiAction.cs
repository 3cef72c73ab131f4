/*
 * A menu item that runs the "QuickClose" action on the selection. It is visible when quick actions
 * are enabled in the model configuration. It is enabled only when the important-fields check
 * returns true for the injected context and data retriever.
 */
using System.Web.Mvc;
using ElviRa.Models.Configuration;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;

namespace ElviRa.Web.Models.ActionMenus
{
    public class QuickCloseMultiAction : MultiselectExecuteActionItem
    {
        private readonly IContextManager _ctx;
        private readonly IDataRetriever _dataRetriever;

        public QuickCloseMultiAction(IContextManager ctx, IDataRetriever dataRetriever)
            : base("QuickClose")
        {
            _ctx = ctx;
            _dataRetriever = dataRetriever;
        }

        public override bool Visible
        {
            get { return Locator.Resolve<IModelConfiguration>().QuickActions.Enabled.Value; }
        }

        public override bool Enabled
        {
            // The check is evaluated again on every read; nothing is cached.
            get { return AllScopeContextConsiderImportantFieldsOptionalAtClose.Value(_ctx, _dataRetriever); }
        }

        public override string Tag
        {
            get { return "Link'QuickClose"; }
        }
    }
}
