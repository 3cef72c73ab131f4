/*
 * Adapts the bulk asset-list widget to an inbox mass delete by replacing its header links with a
 * custom header. That header holds a progress section, a submit button, a Delete All button
 * labelled with the inbox count, and a cancel button. The inbox service is resolved once in the
 * constructor and used for that count. Pre-render loads the SignalR scripts before handing control
 * to the base widget.
 */
using System.Web.UI.HtmlControls;
using ElviRa.ServiceLocator;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Controls
{
    public class AssetListDetailWidgetWithMassDeleteForMessages : AssetListDetailWidget
    {
        /// <summary>
        /// Read-only after construction; GetCount is called separately for the Delete All label and
        /// for its disabled check.
        /// </summary>
        private readonly IMyInboxService _myInbox;

        /// <summary>
        /// Returns the same null control manager as the base AssetListDetailWidget.
        /// </summary>
        protected override IControlManager ControlManager
        {
            get { return NullControlManager.Default; }
        }
        
        protected override void InternalOnPreRender(System.EventArgs e)
        {
            // The SignalR client library and generated hubs script must load before the base
            // pre-render registers scripts that use them.
            this.ScriptSite.RegisterFile(PathHelpers.JSPath("jslibs/jquery.signalR-2.3.0.min.js"));
            this.ScriptSite.RegisterFile(PathHelpers.ResourcePath("signalr/hubs"));

            base.InternalOnPreRender(e);
        }

        public AssetListDetailWidgetWithMassDeleteForMessages()
        {
            _myInbox = Locator.Resolve<IMyInboxService>();
        }

        /// <summary>
        /// A non-breaking space entity, so the title heading renders blank instead of showing
        /// configured text.
        /// </summary>
        public override string Title
        {
            get { return "&nbsp;"; }
        }

        /// <summary>
        /// Everything is built inside one header div that is added to the container once, at the
        /// end.
        /// </summary>
        protected override void AddHeaderLinks(ICompositeRenderable c)
        {
            V1Div header = new V1Div("mass-delete-header");
            // An empty section with a fixed ID; nothing in this method fills it.
            V1Section progressBar = new V1Section { ID = "progressBar" };
            progressBar.Attributes.Add("type", "progress");
            header.AddControl(progressBar);

            //submit button
            if (ValidAssets.Count > 0)
            {
                HtmlButton buttonSubmit = new HtmlButton { InnerText = Global.Loc.Resolve("Link'" + SubmitText) };
                buttonSubmit.Attributes.Add("type", "button");
                buttonSubmit.Attributes.Add("data-trackingid", "inbox-delete-selected");
                buttonSubmit.Attributes.Add("class", ButtonClass.ButtonType.confirm.ClassName);
                // Builds the same script as the base GetHeaderLinksAction, but inline.
                var buttonSubmitActionScript = "if(JALVERIA.Html.Validate.ValidateGadget('" + UniqueID + "')){ JALVERIA.Widgets.SubmitAllUpdates();" +
                                               Page.ClientScript.GetPostBackEventReference(this, GetOperation()) + "}; return false;";
                HookEvent(buttonSubmit, "click", buttonSubmitActionScript);
                header.AddControl(buttonSubmit);
            }

            // Delete All
            var buttonDeleteAll = new HtmlButton { InnerText = Global.Loc.Resolve("Link'DeleteAll") + " " + _myInbox.GetCount() };
            buttonDeleteAll.Attributes.Add("type", "button");
            buttonDeleteAll.Attributes.Add("data-trackingid", "inbox-delete-all");
            buttonDeleteAll.Attributes.Add("class", ButtonClass.ButtonType.confirm.ClassName);
            // Both buttons post back the configured operation. For example, an Operation of
            // "delete" becomes "DELETE", so RaisePostBackEvent deletes the ValidOids. Unlike
            // submit, Delete All does not call SubmitAllUpdates.
            var InnerScriptToExecute = string.Concat("function () { ",
                Page.ClientScript.GetPostBackEventReference(this, GetOperation()), " }");
            // The postback is wrapped in a function passed to clearInbox, and the value returned
            // is called at once, so clearInbox decides when the postback runs.
            var buttonDeleteAllActionScript = string.Concat(
                "if(JALVERIA.Html.Validate.ValidateGadget('", UniqueID, "')){ V1Next.entryPoints.MyInbox.clearInbox('", UniqueID, "',", InnerScriptToExecute, ")(); };");
            HookEvent(buttonDeleteAll, "click", buttonDeleteAllActionScript);
            // Disabled when the selection already covers the whole inbox, where Delete All would
            // do the same as submit.
            buttonDeleteAll.Disabled = ValidAssets.Count == _myInbox.GetCount();
            header.AddControl(buttonDeleteAll);

            //cancel button
            HtmlButton buttonCancel = new HtmlButton { InnerText = Global.Loc.Resolve("Link'Cancel") };
            buttonCancel.Attributes.Add("type", "button");
            buttonCancel.Attributes.Add("data-trackingid", "inbox-delete-cancel");
            buttonCancel.Attributes.Add("class", ButtonClass.ButtonType.cancel.ClassName);
            // Closes the window in the browser without a postback, so RaisePostBackEvent and its
            // opener refresh never run.
            HookEvent(buttonCancel, "click", "window.close(); return false;");
            Controls.Add(buttonCancel);
            header.AddControl(buttonCancel);

            c.AddControl(header);
            // Pressing Escape acts as this cancel button.
            BasePage.RegisterDefaultEscape(buttonCancel);
        }

    }
}
