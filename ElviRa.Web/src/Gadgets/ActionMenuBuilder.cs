/*
 * Builds the action menu for one asset or grid row from action-link settings. A constructor picks
 * the first ActionLinkSettingsChildEnum whose Value matches the row type, or the asset type or one
 * of its base types. Reading Root runs CreateRoot, which sets the quick-action display, lets an
 * optional IMenuExtender prepend items, and checks each link's visibility, active state and quick
 * flag. It then dispatches on the link's Value to a Register method, lets the extender append
 * items, and wraps the aggregator in a container. Subclasses reuse this flow by overriding
 * ActionAggregator, MenuType, IsMultiSelect and individual Register methods. The static
 * NeededAttributes overloads list the attributes these links read, so callers can load them
 * beforehand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.ControlManager;
using ElviRa.Web.MetaRender;
using ElviRa.Web.Predicates;
using Predicate = ElviRa.Web.Predicates.Predicate;
using ElviRa.Web.Settings;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using System.Collections;
using System.Web.UI;

namespace ElviRa.Web.Gadgets
{
    /// <summary>
    /// Every field except fluffymenu is set only by a constructor, so one builder describes one
    /// menu for one asset or row.
    /// </summary>
    internal class FluffyActionMenuBuilder
    {
        /// <summary>
        /// Null for the row and moreActions constructors; AssetOid then yields Oid.Null, and
        /// asset-dependent steps such as AssetContext and Parameters in popup URLs are skipped.
        /// </summary>
        private readonly Asset asset;
        /// <summary>
        /// Either the row's UniqueID or the asset's oid token; popup URLs carry it only when there
        /// is no asset.
        /// </summary>
        private readonly string uniqueId;
        /// <summary>
        /// Stays null when no group in the supplied settings matches the type, and
        /// RegisterLinkDefinitions then adds nothing from settings.
        /// </summary>
        private readonly ActionLinkSettingsChildEnum settingsChildActions;
        private readonly IScriptSite builderSite;
        /// <summary>
        /// Joined with commas into the popup "Bubble" custom data; with caller contexts A and B for
        /// asset C it holds A, B, C in that order.
        /// </summary>
        private readonly IList<Oid> contexts;
        private readonly Oid contextOid;
        /// <summary>
        /// Used for EXECUTE links whose own FinalScript is null.
        /// </summary>
        private readonly string defaultFinalScriptForExecute;
        /// <summary>
        /// Appended after the settings-driven actions, without any visibility or active check.
        /// </summary>
        private readonly ICollection<FluffyAction> moreActions;
        /// <summary>
        /// Optional hook that is called once before and once after the settings links are
        /// registered.
        /// </summary>
        private readonly IMenuExtender menuExtender;
        /// <summary>
        /// Popup URLs get a RefreshGadget parameter unless this is an ActionMenuGadget.
        /// </summary>
        private readonly Gadget gadget;
        private readonly string postBackKey;

        private readonly IQuickDisplaySettings quickDisplay;

        /// <summary>
        /// Created on first use of ActionAggregator and reused for the builder's lifetime.
        /// </summary>
        private FluffyActionMenu fluffymenu;

        public string PostBackKey => this.postBackKey;
        public string LinkName { get; set; }
        public string ImagePath { get; set; }


        private Oid AssetOid => this.asset == null
                                    ? Oid.Null
                                    : this.asset.Oid;

        /// <summary>
        /// Matches the group by exact equality of its Value with row.Type, with no base-type walk;
        /// there is no asset, postBackKey or context list beyond an empty one.
        /// </summary>
        public FluffyActionMenuBuilder(ActionLinkSettingsChildEnumChildEnum c, IRow row, IScriptSite builderSite) {
            this.builderSite = builderSite;
            this.uniqueId = row.UniqueID;
            this.contexts = new List<Oid>();

            foreach(ActionLinkSettingsChildEnum d in c) {
                if(d.Value == row.Type) {
                    this.settingsChildActions = d;
                    break;
                }
            }
        }

        /// <summary>
        /// Same as the full constructor with no gadget, so popup URLs built here include
        /// RefreshGadget.
        /// </summary>
        public FluffyActionMenuBuilder(
            ActionLinkSettingsChildEnumChildEnum c,
            Asset asset,
            IScriptSite builderSite,
            string postBackKey,
            IEnumerable<Oid> contexts,
            Oid contextOid,
            string defaultFinalScriptForExecute,
            IQuickDisplaySettings quickDisplay,
            IMenuExtender menuExtender) : this(c, asset, builderSite, postBackKey, contexts, contextOid, defaultFinalScriptForExecute, quickDisplay, menuExtender, null) { }

        /// <summary>
        /// The asset must be non-null because its Oid is read at once.
        /// </summary>
        public FluffyActionMenuBuilder(
            ActionLinkSettingsChildEnumChildEnum c,
            Asset asset,
            IScriptSite builderSite,
            string postBackKey,
            IEnumerable<Oid> contexts,
            Oid contextOid,
            string defaultFinalScriptForExecute,
            IQuickDisplaySettings quickDisplay,
            IMenuExtender menuExtender,
            Gadget gadget) {
            this.asset = asset;
            this.uniqueId = asset.Oid.Token;
            this.builderSite = builderSite;
            this.postBackKey = postBackKey;
            this.gadget = gadget;
            // Copies the caller's contexts so appending the asset's oid does not change the
            // caller's collection.
            this.contexts = new List<Oid>(contexts);
            this.contexts.Add(this.asset.Oid);
            this.contextOid = contextOid;
            this.defaultFinalScriptForExecute = defaultFinalScriptForExecute;
            this.quickDisplay = quickDisplay;
            this.menuExtender = menuExtender;

            // The first matching group in c's order wins, not the most specific one. For a Story
            // whose base is PrimaryWorkitem, a PrimaryWorkitem group listed before a Story group
            // is chosen.
            foreach(ActionLinkSettingsChildEnum e in c) {
                if(TypeIsOrHasBase(e.Value, asset.AssetType)) {
                    this.settingsChildActions = e;
                    break;
                }
            }
        }

        /// <summary>
        /// Used for multi-select menus: the link group is given directly, there is no asset, and
        /// extra actions come from moreActions.
        /// </summary>
        protected FluffyActionMenuBuilder(
            ActionLinkSettingsChildEnum linkEnumerationSetting,
            IScriptSite builderSite,
            string postBackKey,
            ICollection<FluffyAction> moreActions) {
            this.settingsChildActions = linkEnumerationSetting;
            this.builderSite = builderSite;
            this.postBackKey = postBackKey;
            this.contexts = new List<Oid>();
            this.moreActions = moreActions;
        }

        /// <summary>
        /// Used for submenus: the link group is given directly and the asset is kept, so predicates
        /// and asset-based actions see the same asset as the parent menu.
        /// </summary>
        protected FluffyActionMenuBuilder(
            ActionLinkSettingsChildEnum linkEnumerationSetting,
            IScriptSite builderSite,
            string postBackKey,
            Asset asset) {
            this.settingsChildActions = linkEnumerationSetting;
            this.builderSite = builderSite;
            this.postBackKey = postBackKey;
            this.contexts = new List<Oid>();
            this.asset = asset;
        }

        /// <summary>
        /// Walks from typePresent up the Base chain until null, comparing tokens. A type with Token
        /// "Story" whose Base has Token "PrimaryWorkitem" matches either token; any other token
        /// returns false.
        /// </summary>
        private static bool TypeIsOrHasBase(string typeToken, IAssetType typePresent) {
            for(IAssetType type = typePresent; type != null; type = type.Base) {
                if(type.Token == typeToken) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// On first access the menu copies MenuType, ActionsClass, IsMultiSelect and
        /// MenuButtonType. Setting ActionsClass or MenuButtonType after that has no effect on the
        /// menu.
        /// </summary>
        protected virtual IActionAggregator ActionAggregator {
            get {
                if(this.fluffymenu == null) {
                    this.fluffymenu = new FluffyActionMenu(this.builderSite) {MenuType = this.MenuType, ActionsClass = this.ActionsClass, MultiSelect = this.IsMultiSelect, MenuButtonType = this.MenuButtonType};
                }

                return this.fluffymenu;
            }
        }

        protected virtual bool IsMultiSelect => false;

        protected virtual FluffyActionMenu.MenuTypeList MenuType => FluffyActionMenu.MenuTypeList.RowMenu;

        /// <summary>
        /// Each read of Root runs CreateRoot again against the same cached aggregator.
        /// </summary>
        public V1ControlRenderer Root => this.CreateRoot();

        public ButtonClass.ButtonType MenuButtonType { get; set; }
        public string ActionsClass { get; set; }

        private V1ControlRenderer CreateRoot() {
            // The quick display is set before any item is added; the extender's prepended items
            // come before the settings links, and its extended items come after them.
            this.RegisterQuickActionDisplay();

            if(this.menuExtender != null) {
                this.menuExtender.PrependMenu(this.ActionAggregator, this.asset, this.builderSite);
            }

            this.RegisterLinkDefinitions();

            if(this.menuExtender != null) {
                this.menuExtender.ExtendMenu(this.ActionAggregator, this.asset, this.builderSite);
            }

            // An empty container is returned when nothing was registered, so the menu object is
            // not rendered at all.
            return this.ActionAggregator.Count > 0
                       ? new V1Container {this.ActionAggregator}
                       : new V1Container();
        }

        private void RegisterQuickActionDisplay() {
            if(this.quickDisplay != null) {
                this.ActionAggregator.SetQuickActionDisplay(Global.Loc.Resolve(this.quickDisplay.Name));
            }
        }

        /// <summary>
        /// A null link group adds neither settings links nor moreActions. Each visible link gets
        /// its active and quick flags before dispatch. Matching on Value ignores case, and a null
        /// or unknown Value adds nothing.
        /// </summary>
        private void RegisterLinkDefinitions() {
            if(this.settingsChildActions == null) {
                return;
            }

            foreach(IActionLinkSettings settingChild in this.settingsChildActions) {
                if(ActionIsVisible(settingChild, this.asset)) {
                    bool active = ActionIsActive(settingChild, this.asset);
                    bool quick = ActionIsQuickLink(settingChild, this.asset);

                    switch(settingChild.Value?.ToUpperInvariant()) {
                        case "POPUP":
                            this.RegisterPopupAction(settingChild, active, quick);
                            break;
                        case "EXECUTE":
                            this.RegisterExecuteAction(settingChild, active, quick);
                            break;
                        case "EXECUTEMULTI":
                            this.RegisterExecuteMultiAction(settingChild, active, quick);
                            break;
                        case "WORKITEMPLANNERCOPYTASKSTESTS":
                            this.RegisterWorkitemPlannerCopyTasksTestsAction(settingChild, active, quick);
                            break;
                        case "POSTBACK":
                            this.RegisterPostbackAction(settingChild, active, quick);
                            break;
                        case "MULTIPOSTBACK":
                            this.RegisterMultiPostbackAction(settingChild, active, quick);
                            break;
                        case "EXPORTMPX":
                            this.RegisterExportMPXAction(settingChild, active, quick);
                            break;
                        case "POPUPSELECT":
                            this.RegisterPopupSelectAction(settingChild, active, quick);
                            break;
                        case "NOTLEGACYPOPUPSELECT":
                            this.RegisterNotLegacyPopupSelectAction(settingChild, active, quick);
                            break;
                        case "SELECTROW":
                            this.RegisterSelectRowAction(settingChild, active, quick);
                            break;
                        case "SUBMENU":
                            this.RegisterSubMenuAction(settingChild, active, quick);
                            break;
                        case "RANK":
                            this.RegisterRankAction(settingChild, active, quick);
                            break;
                        case "EDITSUBSCRIPTION":
                            // Needs an asset carrying an EventDefinition attribute; its value is
                            // passed as a string token together with the raw link name as the
                            // title.
                            RegisterEditSubscriptionAction(this.asset.Oid, this.asset.GetAttributeValue("EventDefinition").ToString(),  this.builderSite,settingChild.Name, active, quick);
                            break;
                        case "FLOATING":
                            // Looks up the FloatEntityPage named by the link's Control; the cast
                            // throws InvalidCastException if its controller is not an
                            // IFloatEntityPageController.
                            var controller = (IFloatEntityPageController)UIFactory.Default.GetController(Global.SystemEntitySpace.Get<FloatEntityPage>(settingChild.Control));
                            FluffyAction floatingAction = new ModalEntityAction(Global.Loc.Resolve(settingChild.Name), active, quick, controller.GetFloatingActionConfig(this.asset.Oid));
                            ActionAggregator.AddAction(floatingAction);
                            break;
                        case "MAKEIDEASADMIN":
                            this.RegisterMakeIdeasAdminAction(settingChild,active,quick,this.asset.Oid);
                            break;
                        case "REMOVEIDEASADMIN":
                            this.RegisterRemoveIdeasAdminAction(settingChild, active, quick, this.asset.Oid);
                            break;
                        case "EDITIDEACATEGORY":
                            this.RegisterEditIdeaCategoryAction(settingChild, active, quick, this.asset.Oid);
                            break;
                        case "BLOCKWITHEXISTINGISSUE":
                            this.RegisterBlockWithExistingIssueAction(settingChild, active, quick, this.asset.Oid);
                            break;
                        case "SEPARATOR":
                            this.RegisterSeparator( active );
                            break;
                        case "QUICKADDSTORY":
                            // The quick-add grid actions differ only in the fixed asset type name
                            // they pass, "Story" or "Epic".
                            ActionAggregator.AddAction(new QuickAddGridAction(Global.Loc.Resolve(settingChild.Name), active, quick, "Story"));
                            break;
                        case "ADDCHILDEPIC":
                            ActionAggregator.AddAction(new QuickAddGridAction(Global.Loc.Resolve(settingChild.Name), active, quick, "Epic"));
                            break;
                    }
                }
            }
            // Extra actions come last, after all settings links.
            if(moreActions != null) {
                foreach(var action in moreActions) {
                    ActionAggregator.AddAction(action);
                }
            }
        }

        private void RegisterSeparator(bool active)
        {
            this.ActionAggregator.AddAction( new Separator(active) );
        }

        /// <summary>
        /// Checks in order: whether the operation is valid on the asset, then the QuickClose
        /// switch, then ActiveIf; the first failing check makes the link inactive. With Action
        /// "Close,Reopen" only Close is checked here.
        /// </summary>
        private static bool ActionIsActive(IActionLinkSettings setting, Asset asset) {
            if(setting.Action != null && asset != null) {
                string[] parts = setting.Action.Split(',');
                IOperation oper = Global.Services.Meta.GetOperation(parts[0]);
                if(!asset.IsOperationValid(oper)) {
                    return false; //Do this first as the can't edit flag can also cover validation
                }

                // A QuickClose operation is inactive when quick close is disabled for this asset,
                // even if the operation itself is valid.
                if("QuickClose" == (oper?.Name) && !Helper.IsQuickCloseEnabled(asset)) {
                    return false;
                }
            }

            string activeif = setting.ActiveIf;
            if(activeif != null) {
                // "ISEDITABLE", in any case, is a keyword rather than a predicate: the link is
                // inactive only for a read-only asset.
                if(activeif.EqualsIgnoringCase("ISEDITABLE")) {
                    try {
                        if(asset != null && Helper.IsAssetReadOnly(asset)) {
                            return false;
                        }
                    } catch { }
                }
                else {
                    // Other ActiveIf text is evaluated as a predicate over the asset, with the
                    // current asset context and member tokens as $ContextOid and $Me.
                    var predicateArguments = CreateArgs(asset);
                    predicateArguments.Context.Add("$ContextOid", Global.ContextManager.AssetContext.Token);
                    predicateArguments.Context.Add("$Me", Global.ContextManager.MemberContext.Token);
                    if(!Predicate.EvaluateToken(activeif, predicateArguments)) {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// A null asset gives arguments with an empty asset list rather than a null entry.
        /// </summary>
        private static PredicateArguments CreateArgs(Asset asset) {
            var arguments = new PredicateArguments();
            if(asset != null) {
                arguments.Assets.Add(asset);
            }

            return arguments;
        }

        /// <summary>
        /// HiddenIf wins first and can use $ContextOid and $Me. VisibleIf is evaluated without
        /// those context entries. Last, any listed operation the meta model knows but marks
        /// invisible hides the link; names TryGetOperation does not find leave it visible.
        /// </summary>
        private static bool ActionIsVisible(IActionLinkSettings setting, Asset asset) {
            string hidden = setting.HiddenIf;
            if(hidden != null) {
                PredicateArguments args = CreateArgs(asset);
                args.Context.Add("$ContextOid", Global.ContextManager.AssetContext.Token);
                args.Context.Add("$Me", Global.ContextManager.MemberContext.Token);
                if(Predicate.EvaluateToken(hidden, args)) {
                    return false;
                }
            }

            string visible = setting.VisibleIf;
            if(visible != null) {
                PredicateArguments args = CreateArgs(asset);
                if(!Predicate.EvaluateToken(visible, args)) {
                    return false;
                }
            }

            string action = setting.Action;
            if(action != null) {
                string[] opers = action.Split(',');
                foreach(string oper in opers) {
                    if(Global.MetaModel.TryGetOperation(oper, out var metaOper) && !Global.Visibility.IsVisible(metaOper)) {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// QuickLinkIf takes precedence when present. Otherwise QuickLink is read with bool.Parse,
        /// so "true" or "TRUE" gives true, null gives false, and any non-boolean text throws
        /// FormatException.
        /// </summary>
        private static bool ActionIsQuickLink(IActionLinkSettings setting, Asset asset) {
            if(setting.QuickLinkIf != null) {
                var arguments = CreateArgs(asset);
                return Predicate.EvaluateToken(setting.QuickLinkIf, arguments);
            }

            return setting.QuickLink != null && bool.Parse(setting.QuickLink);
        }

        public static AttributeSelection NeededAttributes(IMenuExtender extender, IAssetType assetType) {
            if(extender == null) {
                return AttributeSelection.Empty;
            }

            return extender.NeededAttributes(assetType);
        }

        /// <summary>
        /// Merges every attribute the links' predicates read. The constant predicates ISTRUE and
        /// ISFALSE, and the ISEDITABLE keyword, are skipped because they read no attributes. Each
        /// operation's validator attribute is also added once.
        /// </summary>
        public static AttributeSelection NeededAttributes(ActionLinkSettingsChildEnumChildEnum links, IAssetType assettype) {
            AttributeSelection rv = new AttributeSelection();

            foreach(ActionLinkSettingsChildEnum childEnum in links) {
                foreach(IActionLinkSettings link in childEnum) {
                    if(link.QuickLinkIf != null) {
                        Predicate pred = Predicate.CreatePredicate(link.QuickLinkIf);
                        rv = AttributeSelection.Merge(rv, pred.NeededAttributes);
                    }

                    if(link.HiddenIf != null
                       && !link.HiddenIf.EqualsIgnoringCase("ISTRUE")
                       && !link.HiddenIf.EqualsIgnoringCase("ISFALSE")) {
                        var pred = Predicate.CreatePredicate(link.HiddenIf);
                        rv = AttributeSelection.Merge(rv, pred.NeededAttributes);
                    }

                    if(link.VisibleIf != null
                       && !link.VisibleIf.EqualsIgnoringCase("ISTRUE")
                       && !link.VisibleIf.EqualsIgnoringCase("ISFALSE")) {
                        var pred = Predicate.CreatePredicate(link.VisibleIf);
                        rv = AttributeSelection.Merge(rv, pred.NeededAttributes);
                    }

                    if(link.ActiveIf != null && !link.ActiveIf.EqualsIgnoringCase("ISEDITABLE")) {
                        var pred = Predicate.CreatePredicate(link.ActiveIf);
                        rv = AttributeSelection.Merge(rv, pred.NeededAttributes);
                    }

                    if(link.Action != null) {
                        string[] actions = link.Action.Split(',');
                        foreach(string act in actions) {
                            IOperation op = Global.Services.Meta.GetOperation(act);
                            if(!rv.Contains(op.ValidatorAttribute)) {
                                rv.Add(op.ValidatorAttribute);
                            }
                        }
                    }

                    IAttributeDefinition att = null;

                    string value = link.Value;
                    // POSTBACK and POPUP links need their AttributeDefinition. POPUPSELECT links
                    // need the related attribute behind the Target's display-by attribute, which
                    // RegisterPopupSelectAction reads from the asset.
                    if(value.EqualsIgnoringCase("POSTBACK") || value.EqualsIgnoringCase("POPUP")) {
                        if(link.AttributeDefinition != null) {
                            att = Global.Services.Meta.GetAttributeDefinition(link.AttributeDefinition);
                        }
                    }
                    else if(value.EqualsIgnoringCase("POPUPSELECT")) {
                        if(link.Target != null) {
                            att = Global.Services.Meta.GetAttributeDefinition(link.Target).DisplayByAttribute.RelatedAttribute;
                        }
                    }

                    // Added only when the attribute belongs exactly to the requested asset type;
                    // attributes of other types are left out.
                    if(att != null && att.AssetType == assettype && !rv.Contains(att)) {
                        rv.Add(att);
                    }
                }
            }
            return rv;
        }

        /// <summary>
        /// The URL gets Page from Control, AssetContext when there is an asset, UniqueID only for
        /// row menus without an asset, and RefreshGadget unless the gadget is an ActionMenuGadget.
        /// </summary>
        protected virtual void RegisterPopupAction(IActionLinkSettings settings, bool active, bool quick) {
            if(settings.BaseControl != null) {
                throw new NotImplementedException("Action Link BaseControl Not Implemented");
            }

            V1Url url = new V1Url();
            url.SetParameter("Page", settings.Control);

            if(this.asset != null) {
                url.SetParameter("AssetContext", asset.Oid.Token);
            }

            if(uniqueId != null && asset == null) {
                url.SetParameter("UniqueID", uniqueId);
            }

            if(this.gadget == null || !(this.gadget is ActionMenuGadget)) {
                url.SetParameter("RefreshGadget", this.PostBackKey);
            }

            if(this.asset != null && settings.Parameters != null) {
                // Each &-separated entry of Parameters is split at '=' by SplitSuffix into a URL
                // parameter name and an attribute name. Entries whose attribute the asset does not
                // hold are skipped.
                string[] paramsArray = settings.Parameters.Split('&');
                string param;
                string attr;
                foreach(string parameter in paramsArray) {
                    parameter.SplitSuffix('=', out param, out attr);

                    IAttribute attribute = this.asset.GetAttribute(this.asset.AssetType.GetAttributeDefinition(attr));
                    if(attribute != null) {
                        url.SetParameter(param, attribute.Value.ToString());
                    }
                }
            }

            IDictionary customData = new System.Collections.Specialized.ListDictionary {
                {"Bubble", this.contexts.Join(",")}
            };

            ActionAggregator.AddAction(
                new MorePopupAction(Global.Loc.Resolve(settings.Name), active, quick, url.ToString(), customData));
        }

        /// <summary>
        /// The link's FinalScript overrides the builder default; AssetOid is Oid.Null when there is
        /// no asset.
        /// </summary>
        protected virtual void RegisterExecuteAction(IActionLinkSettings settings, bool active, bool quick) {
            this.ActionAggregator.AddAction(
                new ExecuteOperationAction(
                    Global.Loc.Resolve(settings.Name),
                    active,
                    quick,
                    this.PostBackKey,
                    settings.Action,
                    this.AssetOid,
                    settings.FinalScript ?? this.defaultFinalScriptForExecute,
                    settings.Settings,
                    settings.Parameters));
        }

        /// <summary>
        /// Passes the context oid's token and the asset oid, so the relation is set between them
        /// through this postback key.
        /// </summary>
        protected virtual void RegisterPostbackAction(IActionLinkSettings settings, bool active, bool quick) {
            ActionAggregator.AddAction(new AssignRelationAction(
                settings.Name,
                active,
                quick,
                PostBackKey,
                contextOid.Token,
                AssetOid,
                settings.AttributeDefinition,
                settings.PostAction,
                settings.ValueTransformType
                ));
        }

        /// <summary>
        /// Targets just this asset together with the current asset-list context.
        /// </summary>
        private void RegisterMultiPostbackAction(IActionLinkSettings settings, bool active, bool quick) {
            ActionAggregator.AddAction(new MultiAssignRelationAction(
                settings.Name,
                active,
                quick,
                PostBackKey,
                new OidCollection {AssetOid},
                Global.ContextManager.AssetListContext,
                settings.AttributeDefinition,
                settings.PostAction
                ));
        }

        protected virtual void RegisterMakeIdeasAdminAction(IActionLinkSettings settings, bool active, bool quick, Oid memberOid) {
            ActionAggregator.AddAction(new MakeIdeasAdminAction(Global.Loc.Resolve(settings.Name), active, quick, memberOid));
        }

        protected virtual void RegisterRemoveIdeasAdminAction(IActionLinkSettings settings, bool active, bool quick, Oid memberOid) {
            ActionAggregator.AddAction(new RemoveIdeasAdminAction(Global.Loc.Resolve(settings.Name), active, quick, memberOid));
        }

        private void RegisterEditIdeaCategoryAction(IActionLinkSettings settings, bool active, bool quick, Oid ideaOid) {
            ActionAggregator.AddAction(new EditIdeaCategoryAction(Global.Loc.Resolve(settings.Name), active, quick, ideaOid));
        }

        private void RegisterBlockWithExistingIssueAction(IActionLinkSettings settings, bool active, bool quick, Oid primaryWorkitemOid) {
            ActionAggregator.AddAction(new BlockWithExistingIssueAction(Global.Loc.Resolve(settings.Name), active, quick, primaryWorkitemOid, this.PostBackKey));
        }

        /// <summary>
        /// Produces a URL for ~/export.v1 with Type=MPX and the asset's oid token, so it needs an
        /// asset.
        /// </summary>
        protected virtual void RegisterExportMPXAction(IActionLinkSettings settings, bool active, bool quick) {
            V1Url url = new V1Url("~/export.v1");
            url.SetParameter("Type", "MPX");
            url.SetParameter("Oid", this.asset.Oid.Token);

            ActionAggregator.AddAction(new ExportMPXAction(Global.Loc.Resolve(settings.Name), active, quick, url.ToString()));
        }

        /// <summary>
        /// With an asset, builds a temporary asset of the Target attribute's type. It loads the
        /// Target attribute pointing at this asset, and its display-by attribute with this asset's
        /// related value. It then renders that control read-only to HTML and uses the HTML as the
        /// action's value. Without an asset the value is null.
        /// </summary>
        protected virtual void RegisterPopupSelectAction(IActionLinkSettings settings, bool active, bool quick) {
            string val = null;
            if(this.asset != null) {
                string attDef = settings.Target;

                IAttributeDefinition def = Global.Services.Meta.GetAttributeDefinition(attDef);
                Asset popupAsset = new StandardAsset(def.AssetType);
                popupAsset.LoadAttribute(def, this.asset.Oid);

                IAttributeDefinition displayOrRelated = def.DisplayByAttribute.RelatedAttribute;
                popupAsset.LoadAttribute(def.DisplayByAttribute, this.asset.GetAttribute(displayOrRelated).Value);

                IControlManager manager = Global.ControlManager;
                V1ControlRenderer targetCtrl = manager.GetRenderableControl(
                    def,
                    popupAsset,
                    ControlInfo.RenderMode.ReadOnly,
                    null,
                    new AssetList {popupAsset});

                StringWriter writer = new StringWriter();
                // The HTML writer is disposed before the StringWriter is read, so the rendered
                // markup is complete.
                using(HtmlTextWriter htmlWriter = new V1HtmlTextWriter(writer)) {
                    targetCtrl.Render(htmlWriter);
                }

                val = writer.ToString();
            }

            ActionAggregator.AddAction(
                new PopupSelectAction(Global.Loc.Resolve(settings.Name), active, quick, settings.Target, val, AssetOid));
        }

        private void RegisterNotLegacyPopupSelectAction(IActionLinkSettings link, bool active, bool quick) {
            ActionAggregator.AddAction(new NotLegacyPopupSelectAction(Global.Loc.Resolve(link.Name), active, quick, AssetOid));
        }

        protected virtual void RegisterSelectRowAction(IActionLinkSettings settings, bool active, bool quick) {
            ActionAggregator.AddAction(new SelectRowAction(settings.Mode, Global.Loc.Resolve(settings.Name), active, quick));
        }

        /// <summary>
        /// The submenu is added to this menu first, then a SubMenuActionBuilder fills it from
        /// SubItems against the same asset. Nested links go through the subclass's popup handling.
        /// </summary>
        protected virtual void RegisterSubMenuAction(IActionLinkSettings settings, bool active, bool quick) {
            SubMenuAction sub = new SubMenuAction(Global.Loc.Resolve(settings.Name), active, quick);
            ActionAggregator.AddAction(sub);
            new SubMenuActionBuilder(sub, settings.SubItems, builderSite, this.postBackKey, asset).RegisterLinkDefinitions();
        }

        protected virtual void RegisterRankAction(IActionLinkSettings settings, bool active, bool quick) {
            ActionAggregator.AddAction(new RankAction(settings.RankType, Global.Loc.Resolve(settings.Name), active, quick));
        }

        protected virtual void RegisterExecuteMultiAction(IActionLinkSettings settings, bool active, bool quick) {
            ActionAggregator.AddAction(new ExecuteMultiAction(settings.Action, Global.Loc.Resolve(settings.Name), active, quick));
        }

        protected virtual void RegisterWorkitemPlannerCopyTasksTestsAction(IActionLinkSettings settings, bool active, bool quick) {
            ActionAggregator.AddAction(new WorkitemPlannerCopyTasksTestsAction(Global.Loc.Resolve(settings.Name), active, quick));
        }

        protected virtual void RegisterEditSubscriptionAction(Oid contextOid, string eventDefinitionToken, IScriptSite scriptSite, string title, bool active, bool quick) {
            ActionAggregator.AddAction(
                SubscriptionMenuItemBuilder.CreateEditSubscriptionMenuAction(contextOid, eventDefinitionToken, scriptSite, active, quick, title));
        }
    }

    /// <summary>
    /// A menu entry whose title is a non-breaking space and which is never quick; the parameterless
    /// form is inactive.
    /// </summary>
    public class Separator : FluffyAction
    {
        public Separator() : base( "&nbsp;", false, false )
        {
        }

        public Separator(bool active) : base("&nbsp;", active, false)
        {
        }
    }
}
