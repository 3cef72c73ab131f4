/*
 * Serves as the base for the add and edit subscription gadget controllers. It provides the
 * dropdown filters configured for an event, their choices, the current selections and localized
 * texts. Dependencies arrive through setters, and MetaModel must be set before ContextOidToken,
 * because that setter parses the token with it. Subscription, EventDefinition and Config are each
 * computed on first read and cached, while subclasses decide how the subscription and event
 * definition are found.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaRender;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers {
    public abstract class SubscriptionGadgetController : ISubscriptionGadgetController, INeedLocalizer, INeedMetaModel, INeedDataRetriever, INeedEntityControllerFactory, INeedSystemEntitySpace {
        protected IDataRetriever _dataRetriever;
        protected IMetaModel _meta;
        private ILocalizer _localizer;
        private IEntityControllerFactory _controllerFactory;
        private ElviRa.EntityStorage.IEntitySpace _systemSpace;
        private SubscriptionInfo _config;
        protected IEventDefinition _eventDefinition;
        protected Oid _contextOid;
        private Asset _subscription;

        public IDataRetriever DataRetriever {
            set { _dataRetriever = value; }
        }

        public IMetaModel MetaModel {
            set { _meta = value; }
        }

        public ILocalizer Localizer {
            set { _localizer = value; }
        }

        public IEntityControllerFactory EntityControllerFactory {
            set { _controllerFactory = value; }
        }

        public ElviRa.EntityStorage.IEntitySpace SystemEntitySpace {
            set { _systemSpace = value; }
        }

        public SubscriptionInfo Config {
            // Loaded once from the system entity space under the fixed key
            // SubscriptionInfo.Default, so SystemEntitySpace must be injected first.
            get { return _config ?? (_config = _systemSpace.Get<SubscriptionInfo>("SubscriptionInfo.Default")); }
        }

        protected IEventDefinition EventDefinition {
            get { return _eventDefinition ?? (_eventDefinition = ResolveEventDefinition()); }
        }

        public string ContextOidToken {
            set { _contextOid = Oid.FromToken(value, _meta); }
        }

        public string AnyText {
            get { return _localizer.Resolve("(Any)"); }
        }

        public IEnumerable<IAttributeDefinition> Dropdowns {
            // Lists the attribute of each dropdown filter term configured for the current event
            // definition, in configured order. When the mapping gives null for that event, the
            // list is empty.
            get { return Config.Mapping[EventDefinition]?.FilterTerms.OfType<DropdownFilterTerm>().Select(term => term.AttributeDefinition) ?? Enumerable.Empty<IAttributeDefinition>(); }
        }

        public string ResolveTitle(IAttributeDefinition attribDef) {
            return _localizer.Resolve(attribDef.DisplayName);
        }

        public string ResolveTitle(ColumnTerm ctb) {
            return _localizer.Resolve(ctb.Title);
        }

        public Asset Subscription {
            get { return _subscription ?? (_subscription = GetSubscription()); }
        }

        public AssetList GetDropdownItems(IAttributeDefinition attributeDefinition) {
            // Takes the dropdown's configured query and turns it into an executable query through
            // its controller. It then adds the asset type's name attribute to the selection and
            // makes the default order attribute the major ascending sort before retrieving.
            Query query = GetQuery(attributeDefinition);
            var controller = (IQueryController)_controllerFactory.GetController(query);
            var q = controller.GetQuery();

            q.Selection.Add(q.AssetType.NameAttribute);
            q.OrderBy = q.OrderBy.MajorSort(q.AssetType.DefaultOrderByAttribute, Order.Ascending);

            return _dataRetriever.Retrieve(q).Assets;
        }

        private Query GetQuery(IAttributeDefinition def) {
            // Returns the query of the first dropdown term whose attribute definition equals def,
            // or null when none does.
            foreach(SubscriptionFilterTerm term in Config.Mapping[EventDefinition].FilterTerms) {
                if(term.AttributeDefinition == def && term is DropdownFilterTerm) {
                    var dropdown = (DropdownFilterTerm)term;
                    return dropdown.Query;
                }
            }
            return null;
        }

        public Oid GetSelected(IAttributeDefinition attribute) {
            // Scans the subscription's child filter-term assets for the first one whose
            // AttributeToken equals the attribute's Name. A stored DB.Null value, no matching term
            // or no children all give null; otherwise the value is coerced to an Oid.
            if(Subscription.Children != null && Subscription.Children.Count > 0) {
                foreach(Asset filterTerm in Subscription.Children) {
                    string attribName = (string)filterTerm.GetAttribute(_meta.GetAttributeDefinition("SubscriptionTerm.AttributeToken")).Value;
                    if(attribute.Name == attribName) {
                        object val = filterTerm.GetAttribute(_meta.GetAttributeDefinition("SubscriptionTerm.Value")).Value;
                        if(val == DB.Null) {
                            return null;
                        }
                        return (Oid)attribute.Coerce(val);
                    }
                }
            }

            return null;
        }

        public string GetExtraLabel(IAttributeDefinition attribute) {
            // Builds the key from the attribute name, the event name and the attribute's asset
            // type token; attribute Status, event Changed and type Story give
            // SubscriptionTerm'Status'Changed'Story.
            return _localizer.Resolve("SubscriptionTerm'" + attribute.Name + "'" + EventDefinition.Name + "'" + attribute.AssetType.Token);
        }

        public string FilterText {
            get { return _localizer.Resolve("Label'Notify'Filter'Description"); }
        }

        public string TitleText {
            get { return _localizer.Resolve(EventDefinition.DisplayName); }
        }

        protected abstract IEventDefinition ResolveEventDefinition();

        protected abstract Asset GetSubscription();
    }
}
