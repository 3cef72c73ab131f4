/*
 * Builds the clickable actions for menu items described by metadata, one controller class per item
 * type. A generic base holds the item, which arrives through the Entity setter, and the injected
 * services. It gives every subclass the ID, raw and localized titles, precedent lookup, visibility
 * and the ActiveIf state, and leaves CreateAction to each subclass. Each subclass copies fields
 * from its item into a specific action, passing either IsActive or a fixed true as the enabled
 * state. The item and services must all be set before any property or CreateAction is used.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.EntityStorage;
using ElviRa.Meta;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaControllers.PredicateControllers;
using ElviRa.Web.MetaRender;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.MetaControllers {
    /// <summary>
    /// Base for action item controllers. All dependencies come through setters and the item through
    /// Entity, and all must be set before use.
    /// </summary>
    public abstract class ActionItemController<TActionItem> : IMetaController, IActionItemController, INeedVisibilityManager, INeedPredicateEvaluator, INeedEntityControllerFactory, INeedLocalizer, INeedEntity where TActionItem : ActionItem {
        /// <summary>
        /// Only the Entity setter assigns this field, so every member below throws a
        /// NullReferenceException if it runs before the item is set.
        /// </summary>
        protected TActionItem _item;

        public abstract FluffyAction CreateAction();

        /// <summary>
        /// Check this before reading TopRowPrecedent, which indexes element 0 and throws on an
        /// empty list.
        /// </summary>
        public bool HasAnyPrecedents {
            get { return _item.Precedents.Count > 0; }
        }

        public bool HasMultiplePrecedents {
            get { return _item.Precedents.Count > 1; }
        }

        /// <summary>
        /// The first precedent is resolved to its controller through the factory; the cast throws
        /// if that controller is not an action item controller.
        /// </summary>
        public IActionItemController TopRowPrecedent {
            get { return (IActionItemController)EntityControllerFactory.GetController(_item.Precedents[0]); }
        }

        public string ID {
            get { return _item.ID; }
        }

        public string TitleTag {
            get { return _item.Title; }
        }

        /// <summary>
        /// The raw title key is looked up through the localizer; several subclasses call
        /// Localizer.Resolve(_item.Title) directly, which gives the same text.
        /// </summary>
        public string TitleText {
            get { return Localizer.Resolve(TitleTag); }
        }

        /// <summary>
        /// Visible only when both the visibility manager and the VisibleIf predicate allow it. The
        /// action menu skips hidden items without calling CreateAction.
        /// </summary>
        public bool IsActionVisible {
            // The && short-circuits, so VisibleIf is not evaluated when the visibility manager
            // already hides the item.
            get {
                return VisibilityManager.IsVisible(_item) &&
                       PredicateEvaluator.Evaluate(_item.VisibleIf);
            }
        }

        /// <summary>
        /// Evaluated on each call and passed to the created action as its enabled state.
        /// </summary>
        protected bool IsActive {
            get { return PredicateEvaluator.Evaluate(_item.ActiveIf); }
        }

        /// <summary>
        /// Subclasses cannot read this or PredicateEvaluator, so they reach both only through
        /// IsActionVisible and IsActive.
        /// </summary>
        public IVisibilityManager VisibilityManager { private get; set; }

        public IPredicateEvaluator PredicateEvaluator { private get; set; }

        /// <summary>
        /// The getter is protected so subclasses can resolve other entities, as the query-based
        /// edit controller does.
        /// </summary>
        public IEntityControllerFactory EntityControllerFactory { protected get; set; }
        public ILocalizer Localizer { get; set; }

        public IEntity Entity {
            // The cast throws InvalidCastException when an entity of a different item type is
            // passed in.
            set { _item = (TActionItem)value; }
        }
    }

    public class PopupActionItemController : ActionItemController<PopupActionItem> {
        public override FluffyAction CreateAction() {
            return new ReportPopupAction(TitleText, _item.Control, IsActive, false);
        }
    }

    public class FloatGadgetActionItemController : ActionItemController<FloatGadgetActionItem> {
        public override FluffyAction CreateAction() {
            // Panel config comes from the item's own anchor, size and link parameters. Links are
            // copied one by one.
            var floatGadgetConfig = new FloatGadgetActionItemImpl {
                Anchor = _item.Anchor,
                Gadget = _item.Gadget,
                Size = _item.Size,
                Title = _item.Title,
                LinkParameters = _item.LinkParameters
            };
            // An item with no links produces a config with an empty link list.
            foreach(FloatingGadgetLink link in _item.Links) {
                floatGadgetConfig.Links.Add(new FloatingGadgetLinkImpl {
                    Handler = link.Handler,
                    KeyCode = link.KeyCode,
                    Title = link.Title,
                    ClassName = link.ClassName
                });
            }
            return new ModalGadgetAction(TitleText, IsActive, false, floatGadgetConfig);
        }
    }

    public class FloatEntityActionItemController : ActionItemController<FloatEntityActionItem>
    {
        public override FluffyAction CreateAction()
        {
            // Same mapping as the float gadget controller, except Gadget holds the ID of the
            // item's referenced entity and the result is a ModalEntityAction.
            var floatGadgetConfig = new FloatGadgetActionItemImpl
            {
                Anchor = _item.Anchor,
                Gadget = _item.Entity.ID,
                Size = _item.Size,
                Title = _item.Title,
                LinkParameters = _item.LinkParameters
            };
            foreach (FloatingGadgetLink link in _item.Links)
            {
                floatGadgetConfig.Links.Add(new FloatingGadgetLinkImpl
                {
                    Handler = link.Handler,
                    KeyCode = link.KeyCode,
                    Title = link.Title,
                    ClassName = link.ClassName
                });
            }
            
            return new ModalEntityAction(TitleText, IsActive, false, floatGadgetConfig);
        }
    }

    public class NavigationActionItemController : ActionItemController<NavigationActionItem> {
        public override FluffyAction CreateAction() {
            // The configured link goes through the permalink helper to become a URL.
            return new WindowGetAction(TitleText, IsActive, false, PermaLinkHelper.GetURL(_item.Link));
        }
    }

    /// <summary>
    /// Implementing INeedMetaModel is how this controller declares that it needs the MetaModel
    /// setter filled.
    /// </summary>
    public class EditActionItemController : ActionItemController<EditActionItem>, INeedMetaModel {
        public override FluffyAction CreateAction() {
            // The item holds the oid as a token, parsed against the meta model, so MetaModel must
            // be injected.
            var assetDetailUrl = ServiceLocator.Locator.Resolve<Web.Tools.IAssetPermalinkResolver>().GetEditUrl(Oid.FromToken(_item.Oid, MetaModel));
            return new EditAssetAction(TitleText, IsActive, false, assetDetailUrl);
        }

        /// <summary>
        /// Only CreateAction reads this, through Oid.FromToken.
        /// </summary>
        public IMetaModel MetaModel { private get; set; }
    }

    public class EditActionQueryForAssetItemController : ActionItemController<EditActionQueryForAssetItem>, INeedDataRetriever {
        public override FluffyAction CreateAction() {
            // The item names a query entity; its controller must be an IQueryController, or the
            // cast throws.
            var controller = (IQueryController)EntityControllerFactory.GetController(_item.OidQuery);
            // GetOnlyAsset expects the query to yield exactly one asset.
            QueryResult qr = DataRetriever.Retrieve(controller.GetQuery());
            // The resolver is fetched from the service locator on each call rather than injected.
            var assetDetailUrl = ServiceLocator.Locator.Resolve<Web.Tools.IAssetPermalinkResolver>().GetEditUrl(qr.GetOnlyAsset().Oid);
            return new EditAssetAction(TitleText, IsActive, false, assetDetailUrl);
        }

        public IDataRetriever DataRetriever { private get; set; }
    }

    public class QuickAddActionItemController : ActionItemController<QuickAddActionItem> {
        public override FluffyAction CreateAction() {
            // Always active and enabled, unlike most items, which use ActiveIf.
            return new QuickAddGridAction(TitleText, true, true, _item.AssetType);
        }
    }

    public class QuickAddPopupActionItemController : ActionItemController<QuickAddPopupActionItem> {
        public override FluffyAction CreateAction() {
            // The concatenation evaluates to "{}", an empty object literal sent as the page
            // parameters.
            string pageParams = "{" + "}";

            var pageUrl = new V1Url();
            // Only the Page parameter is set. Its value is the widget path.
            pageUrl.SetParameter("Page", _item.WidgetPath);

            // The enabled state is a fixed true, so ActiveIf has no effect on this item.
            return new QuickAddPopupAction(Localizer.Resolve(_item.Title), true, true, pageUrl.ToString(), pageParams);
        }
    }

    public class AddChildWorkitemFromEpicDetailActionController : ActionItemController<AddChildWorkitemFromEpicDetailAction> {
        /// <summary>
        /// Unlike the base class services, these two arrive through the constructor and cannot be
        /// replaced after construction.
        /// </summary>
        private readonly Models.IUrlResolver _urlResolver;
        private readonly Config.IContextManager _contextManager;

        public AddChildWorkitemFromEpicDetailActionController( Models.IUrlResolver urlResolver, Config.IContextManager contextManager)
        {
            _urlResolver = urlResolver;
            _contextManager = contextManager;
        }

        public override FluffyAction CreateAction() {
            // These properties become URL values. ContextAssetToken ties the new child to the
            // current asset context, and IsModal "1" opens it as a modal.
            var parameters = new {
                controller = _item.GadgetPath,
                AddMode = "AddOne",
                AssetType = _item.NewType,
                ContextAssetToken = _contextManager.AssetContext.Token,
                IsModal = "1"
            };

            // The anonymous object's property names and values become the URL's route values.
            // _contextManager.AssetContext must be non-null when CreateAction runs.
            string pageUrl = _urlResolver.GadgetPath(parameters);

            return new ModalPopupAction2(Localizer.Resolve(_item.Title), pageUrl, true, true);
        }
    }

    public class MVCPagePopupActionItemController : ActionItemController<MVCPagePopupActionItem> {
        public override FluffyAction CreateAction() {
            // ActionParameters is a non-generic collection whose entries are cast to
            // DictionaryEntry and copied into a Dictionary<string, object>. For example, an entry
            // with key "id" and value 5 becomes ["id"] = 5. A key that is not a string throws
            // InvalidCastException. A null collection passes null.
            return new MVCPagePopupAction(
                _item.ActionName,
                _item.ControllerName,
                _item.ActionParameters != null ?
                    new Dictionary<string, object>
                        (
                            _item.ActionParameters.Cast<System.Collections.DictionaryEntry>().
                            ToDictionary
                            (
                                de => (string)de.Key,
                                de => de.Value
                            )
                        )
                        : null,
                Localizer.Resolve(_item.Title),
                true,
                true,
                _item.PopupTitle,
                _item.Locked,
                _item.CssClass,
                false,
                false,
                ""
            );
        }
    }

    /// <summary>
    /// This subclass uses only the localized title and no item fields.
    /// </summary>
    public class ShowTaskTestCopyGridActionItemController : ActionItemController<ShowTaskTestCopyGridActionItem> {
        public override FluffyAction CreateAction() {
            // Always active and enabled, regardless of ActiveIf.
            return new ShowTaskTestCopyGridAction(TitleText, true, true);
        }
    }
}
