/*
 * Builds a single "create" action menu for one configured asset type, and may leave it empty. An
 * action is added only when settings give a value, the type is visible, the optional display
 * predicate holds and the user has the needed rights. The setting-driven link type picks the
 * action. ModalPopup opens a profile page and passes the current contexts as JSON. CrossGadget
 * hands the asset type token to a grid action. The rights check first requires the type's update
 * privileges. It then, unless turned off, requires matching rights on at least one oid in
 * BubbleList of the type's security scope.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets
{
    [Settings(typeof(AddLinkSettings))]
    public class AddLinkGadget : Gadget
    {
        protected IAddLinkSettings Settings => (IAddLinkSettings)base.Settings;

        internal bool CheckScopeSecurity { get => _checkScopeSecurity; set => _checkScopeSecurity = value; }

        private bool _checkScopeSecurity = true;

        internal IList<Oid> BubbleList { get => _bubblelist; set => _bubblelist = value; }

        private IList<Oid> _bubblelist = new List<Oid>();

        public enum LinkTypeList
        {
            ModalPopup,
            CrossGadget
        }

        private LinkTypeList? _linkType;

        /// <summary>
        /// Parsed from Settings.Type on first use and cached in _linkType, with ModalPopup passed
        /// to ToEnum as the default.
        /// </summary>
        private LinkTypeList LinkType => (LinkTypeList)(_linkType ?? (_linkType = Helper.ToEnum<LinkTypeList>(Settings.Type, LinkTypeList.ModalPopup)))!;

        private string? Title
        {
            get
            {
                // The localization key "Link'Add" is used unless LinkTitle is set, and either key
                // is resolved through the localizer.
                string key = "Link'Add";
                if (Settings.LinkTitle != null)
                {
                    key = Settings.LinkTitle;
                }
                return Global.Loc.Resolve(key);
            }
        }

        private bool DisplayIf
        {
            get
            {
                if (Settings.DisplayIf != null)
                {
                    string token = Settings.DisplayIf;
                    // The predicate is looked up by the configured name and evaluated with empty
                    // arguments. With no DisplayIf setting the link is always allowed.
                    Predicates.Predicate pred = Predicates.Predicate.CreatePredicateByName(token);
                    Predicates.PredicateArguments args = new Predicates.PredicateArguments();
                    return pred.Evaluate(args);
                }
                return true;
            }
        }

        private IDictionary Contexts
        {
            get
            {
                IDictionary lol = new System.Collections.Specialized.ListDictionary();
                // Without a context manager both context entries fall back to the Oid.Null token
                // rather than being left out.
                string assetContextToken = Global.ContextManager != null ? Global.ContextManager.AssetContext.Token : Oid.Null.Token;
                string primaryScopeContextToken = Global.ContextManager != null ? Global.ContextManager.PrimaryScopeContext.Token : Oid.Null.Token;
                lol["AssetContext"] = assetContextToken;
                lol["PrimaryScopeContext"] = primaryScopeContextToken;
                // The bubble oids go out as one comma-separated string under the "Bubble" key.
                lol["Bubble"] = BubbleList.Join(",");
                return lol;
            }
        }

        private bool HasRightsForOperation(IAssetType newtype)
        {
            if (!Global.Services.CurrentPrivileges.HasAll(newtype.UpdatePrivileges))
            {
                return false;
            }
            IAttributeDefinition scope = newtype.SecurityScopeRelation;
            NamedBitCollection rights = newtype.ActualUpdateRights;
            // Scope rights are checked only when CheckScopeSecurity is on, the type declares
            // update rights and it has a scope relation; otherwise privileges alone decide. An
            // empty BubbleList fails this branch.
            if (CheckScopeSecurity && rights.Count > 0 && scope != null)
            {
                IAssetType scopetype = scope.RelatedAssetType;
                foreach (Oid bubble in BubbleList)
                {
                    // One bubble of the scope type whose effective rights cover every required
                    // right is enough to grant access.
                    if (bubble.AssetType.Is(scopetype) &&
                        Global.Services.GetEffectiveRights(bubble).HasAll(rights))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        private IRenderable CreateQuickAdd()
        {
            // The menu is returned even when no action is added, so the container always holds one
            // element.
            FluffyActionMenu result = new FluffyActionMenu(ScriptSite) { MenuButtonType = ButtonClass.ButtonType.create };
            if (Settings.Value != null)
            {
                IAssetType newtype = Global.MetaModel.GetAssetType(Settings.AssetTypeKey);


                if (Global.Visibility.IsVisible(newtype) && DisplayIf && HasRightsForOperation(newtype))
                {
                    switch (LinkType)
                    {
                        case LinkTypeList.ModalPopup:
                            V1Url url = new V1Url();
                            // The popup URL carries only the profile path as its "Page" parameter;
                            // the contexts travel separately as serialized JSON.
                            url.SetParameter("Page", Settings.ProfilePath);

                            result.AddAction(new QuickAddPopupAction(Title, true, true, url.ToString(), Json.Serialize(Contexts)));
                            break;
                        case LinkTypeList.CrossGadget:
                            result.AddAction(new QuickAddGridAction(Title, true, true, newtype.Token));
                            break;
                    }
                }
            }
            return result;
        }

        protected override ICompositeRenderable TopLevelElement => new V1Container
        {
            CreateQuickAdd()
        };
    }
}
