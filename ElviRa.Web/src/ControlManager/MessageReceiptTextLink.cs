using System.Collections.Generic;
using System.Web;
using ElviRa.Profile;
using ElviRa.Web.Models;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web.ControlManager
{
    /// <summary>
    /// Provides edit mode for singe line of text attribute, read only mode is a link
    /// </summary>
    public class MessageReceiptTextLink : TextLink
    {
        public MessageReceiptTextLink(IScriptSite scriptSite, ILocalizer localizer,
            IUpdaterSite updaterSite, IUrlResolver urlResolver)
            : base(scriptSite, localizer, updaterSite, urlResolver) { }

        protected override V1ControlRenderer CreateReadonlyControl(ControlInfo info)
        {
            Oid oid = GetOid(info);
            // Unlike the base class, the deleted state is not checked here.
            return GetRenderableControl(oid, GetText(info), GetClosed(info), IsUnread(info.Asset), ScriptSite, info.Config);
        }
                
        /// <summary>
        /// Returns the appropriate control that should be rendered for a specific HTML according
        /// to provided text and class
        /// </summary>
        /// <param name="oid">The Oid to check for resolving path</param>
        /// <param name="closed">If specified checks for the closed text html to display</param>
        /// <param name="rawText">The raw readonly text</param>
        /// <param name="unread">If specified checks if the message is unread to display</param>
        /// <param name="scriptSite">The site of the script</param>
        /// <param name="config">A Profile object contain action information for the floating gadget</param>
        /// <returns>Returns the appropriate control to render as a V1ControlRenderer</returns>
        private V1ControlRenderer GetRenderableControl(Oid oid, string rawText, bool closed, bool unread, IScriptSite scriptSite, IProfile config)
        {
            var cssClasses = new List<string>();

            if (closed)
                cssClasses.Add(StruckThrough);

            if (unread)
                cssClasses.Add("unreadname");

            // Empty text is not replaced by a placeholder here, so an empty name renders an empty
            // link.
            V1Link link = new V1Link(string.Join(" ", cssClasses.ToArray())) {Text = HttpUtility.HtmlEncode(rawText)};
            link.AddClass("asset-hover");
            link.Attributes["data-hoverhref"] = UrlResolver.HoverPath(oid);
            
            // populate the action item
            var actionItem = new FloatGadgetActionItemImpl()
            {
                Gadget = config["FloatingGadget"].Value,
                Anchor = AnchorPoint.CenterScreen,
                Size = 640
            };
            // The floating gadget opens on the linked asset's oid.
            actionItem.Parameters.Add("Oid", oid.Token);
            actionItem.Links.Add(new FloatingGadgetLinkImpl
            {
                Handler = config["CloseLinkHandler"].Value,
                Title = Global.Loc.Resolve(config["CloseLinkText"].Value),
                KeyCode = 27,
                ClassName = "confirm-btn"
            });

            // populate the action with action items
            var action = new ModalGadgetAction("Title", true, false, actionItem);

            // create the executor with the actions
            var executor = new ActionExecutor();

            // convert the complex action to it's 2 simple actions:
            //  1) fire the JS event to render the clientscript
            //  2) get the ScriptIndex of the simple action to call the execute method.
            int index = executor.AddAction(action);

            // render the scripts into the scriptsite
            // It is important to do this inside the onrender of the scriptsite.
            executor.Render(scriptSite);
            
            // create the js function to call the event of the link and to execute the published ClientScript
            string javaScript = string.Format("V1Next.Gadgets.ActionExecutor.Execute(event,'{0}','{1}','{2}');", executor.ID, index, null);

            Widget.HookEvent(link, "click", javaScript);
            return link;
        }

        private static bool IsUnread(Asset asset)
        {
            // A missing IsUnread attribute or value counts as read.
            IAttributeDefinition unreadDefinition = asset.AssetType.GetAttributeDefinition("IsUnread");
            if (unreadDefinition != null)
            {
                IAttribute unreadAttribute = asset.GetAttribute(unreadDefinition);
                if (unreadAttribute != null)
                {
                    return (bool) unreadAttribute.Value;
                }
            }
            return false;
        }
    }
}
