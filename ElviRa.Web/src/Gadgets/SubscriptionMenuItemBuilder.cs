/*
 * Builds menu actions that add or edit an event subscription. For the six status-changed event
 * tokens listed, the action points at a popup URL from the Subscriptions New or Edit route and
 * serializes itself through the nested SubscriptionFluffyAction. Any other token falls back to a
 * modal floating gadget, either SubscriptionGadget.Add or SubscriptionGadget.Edit. Both paths send
 * the same Save handler (Enter) and Cancel handler (Escape), anchor at screen center and use size
 * 500.
 */
using System.Collections.Generic;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Web.Controls;
using ElviRa.Web.Helpers;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Gadgets {
    public class SubscriptionMenuItemBuilder {

        /// <summary>
        /// The default string comparer makes matching exact and case-sensitive, so a token
        /// differing only in case takes the legacy path.
        /// </summary>
        static readonly HashSet<string> _UseIceNineFor = new HashSet<string> {
            "Story.StatusChanged",
            "Defect.StatusChanged",
            "TestSet.StatusChanged",
            "Request.StatusChanged",
            "Task.StatusChanged",
            "Test.StatusChanged",
        };

        private static bool UseIceNineFor(string eventDefinitionToken) {
            return _UseIceNineFor.Contains(eventDefinitionToken);
        }


        /// <summary>
        /// On the popup path, title, active, quickAction and scriptSite are ignored; the menu text
        /// is fixed to "Link'Edit" and the action is always active and quick.
        /// </summary>
        public static FluffyAction CreateEditSubscriptionMenuAction(Oid rowContextOid, string eventDefinitionToken, IScriptSite scriptSite, bool active, bool quickAction, string title) {
            if(UseIceNineFor(eventDefinitionToken)) {
                return EditSubscriptionMenuAction(eventDefinitionToken, rowContextOid);
            }
            return CreateLegacySubscriptionMenuAction(rowContextOid, scriptSite, active, quickAction, "SubscriptionGadget.Edit", "Link'Save", title, eventDefinitionToken);
        }


        /// <summary>
        /// eventDefinition must be non-null because its Token is read before any branch. The legacy
        /// add action is always created active, with "Link'Subscribe" as both menu and save text.
        /// </summary>
        public static FluffyAction CreateAddSubscriptionMenuAction(IEventDefinition eventDefinition, Oid rowContextOid, IScriptSite scriptSite, bool quickAction) {
            if(UseIceNineFor(eventDefinition.Token)) {
                return NewSubscriptionMenuAction(eventDefinition.Token, rowContextOid);
            }
            return CreateLegacySubscriptionMenuAction(rowContextOid, scriptSite, true, quickAction, "SubscriptionGadget.Add", "Link'Subscribe", "Link'Subscribe", eventDefinition.Token);
        }

        

        private static FluffyAction CreateLegacySubscriptionMenuAction(Oid rowContextOid, IScriptSite scriptSite, bool active, bool quickAction, string gadgetId, string saveLinkText, string menuItemText, string eventDefinitionToken) {
            var cancelMenuLink = new FloatingGadgetLinkImpl {Handler = "JALVERIA.True", KeyCode = 27, Title = "Link'Cancel", ClassName = ButtonClass.ButtonType.cancel.ClassName};
            var saveMenuLink = new FloatingGadgetLinkImpl {Handler = "V1Next.Gadgets.Subscription.SaveSubscription", KeyCode = 13, Title = saveLinkText, ClassName = ButtonClass.ButtonType.confirm.ClassName};
            var link = new FloatGadgetActionItemImpl {Gadget = gadgetId};
            link.Links.Add(saveMenuLink);
            link.Links.Add(cancelMenuLink);
            link.Anchor = AnchorPoint.CenterScreen;
            link.Size = 500;
            link.Parameters.Add("ContextOidToken", rowContextOid.Token);
            // When the token is null, the EventDefinitionToken parameter is simply left out.
            if(eventDefinitionToken != null) {
                link.Parameters.Add("EventDefinitionToken", eventDefinitionToken);
            }
            // The menu text is localized here, while saveLinkText is passed on as a resource key
            // for the client to show.
            return new ModalEntityAction(Global.Loc.Resolve(menuItemText), active, quickAction, link);
        }

        /// <summary>
        /// Hard-wires active and quickAction to true through the base constructor, and keeps the
        /// popup URL and save-button key for serialization.
        /// </summary>
        class SubscriptionFluffyAction : FluffyAction {
            private readonly string _popupUrl;
            private readonly string _saveButtonText;
            public SubscriptionFluffyAction(string menuItemText, string popupUrl, string saveButtonText)
                : base(Global.Loc.Resolve(menuItemText), true, true) {
                _popupUrl = popupUrl;
                _saveButtonText = saveButtonText;
            }

            /// <summary>
            /// The base Serialize is not called, so only Title, Entity (the popup URL), Links,
            /// Anchor and Size are written. The link descriptors are anonymous objects mirroring
            /// the legacy Save/Cancel links.
            /// </summary>
            public override void Serialize(JsonWriter writer) {
                writer.Write("Title", Title);
                writer.Write("Entity", _popupUrl);
                writer.Write("Links", new[] {
                    new {
                        Title=_saveButtonText, 
                        Handler="V1Next.Gadgets.Subscription.SaveSubscription",
                        KeyCode=13,
                        ClassName="confirm-btn"
                    },
                    new {
                        Title="Link'Cancel",
                        Handler="JALVERIA.True",
                        KeyCode=27,
                        ClassName="cancel-btn"
                    }
                });
                writer.Write("Anchor", AnchorPoint.CenterScreen);
                writer.Write("Size", 500);
            }
        }

        private static FluffyAction NewSubscriptionMenuAction(string eventDefinitionToken, Oid contextOid) {
            var url = Locator.Resolve<IUrlHelper>();
            // The route values come out as eventDefinitionToken and contextOidToken, so the New
            // action receives both tokens from the URL.
            var popupUrl = url.Action("New", "Subscriptions", new {eventDefinitionToken, contextOidToken = contextOid.Token});
            return new SubscriptionFluffyAction("Link'Subscribe", popupUrl, "Link'Subscribe");
        }

        private static FluffyAction EditSubscriptionMenuAction(string eventDefinitionToken, Oid contextOid) {
            var url = Locator.Resolve<IUrlHelper>();
            var popupUrl = url.Action("Edit", "Subscriptions", new {eventDefinitionToken, contextOidToken = contextOid.Token});
            // Edit differs from New only in the route action and its texts: the menu shows
            // "Link'Edit" and the button shows "Link'Save".
            return new SubscriptionFluffyAction("Link'Edit", popupUrl, "Link'Save");
        }
    }
}
