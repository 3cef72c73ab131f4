/*
 * Lets the current member watch or stop watching a single asset. Each watch is stored as a
 * Subscription on the asset type's changed event, holding one SubscriptionTerm that matches the
 * asset's ID. SubscriptionForAsset is the shared lookup: HasSubscriptionForAsset tests its result,
 * UnsubscribeFromAsset deletes what it finds, and SubscribeToAsset creates a subscription only
 * when it finds none. GetWatchedOidsForMember reads back the term values across the change events
 * of all notifyable types. When subscribing, the subscription's name comes from a localized title
 * template whose $[Attr] placeholders the nested AttributeInjector fills from the asset's
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Localization;
using ElviRa.Web.Config;
using ElviRa.Web.Util;
using ElviRa.Meta;

namespace ElviRa.Web.DomainServices {
    public class AssetSubscriptionStore : IAssetSubscriptionStore {
        private readonly IMetaModel _metaModel;
        private readonly IServices _services;
        private readonly IDataRetriever _dataRetriever;
        private readonly IContextManager _contextManager;
        private readonly ILocalizer _localizer;

        /// <summary>
        /// Every dependency is required, and a null one throws ArgumentNullException naming that
        /// parameter.
        /// </summary>
        public AssetSubscriptionStore(IMetaModel metaModel, IServices services, IDataRetriever dataRetriever,
            IContextManager contextManager, ILocalizer localizer) {
            if (metaModel == null)
            {
                throw new ArgumentNullException("metaModel");
            }
            if (services == null)
            {
                throw new ArgumentNullException("services");
            }
            if (dataRetriever == null)
            {
                throw new ArgumentNullException("dataRetriever");
            }
            if (contextManager == null)
            {
                throw new ArgumentNullException("contextManager");
            }
            if (localizer == null)
            {
                throw new ArgumentNullException("localizer");
            }

            _metaModel = metaModel;
            _services = services;
            _dataRetriever = dataRetriever;
            _contextManager = contextManager;
            _localizer = localizer;
        }

        /// <summary>
        /// The token is parsed against the meta model, and the result is true when a matching
        /// subscription exists for the current member.
        /// </summary>
        public bool HasSubscriptionForAsset(string oidToken) {
            return !SubscriptionForAsset(Oid.FromToken(oidToken, _metaModel)).IsNull;
        }

        public IEnumerable<string> GetWatchedOidsForMember() {
            return ResolveMemberWatchedAssets();
        }

        /// <summary>
        /// Holds the change-event tokens of every notifyable type, computed once per class.
        /// ResolveMemberWatchedAssets uses them as the $Events filter, so subscriptions on other
        /// events are not listed.
        /// </summary>
        private static readonly IEnumerable<string> ChangeEventTokens = AssetSubscriptionHelper.NotifyableTypes
            .Select(assetType => assetType.ChangedEvent.Token).ToList();

        /// <summary>
        /// Retrieves SubscriptionTerm rows whose AttributeToken is 'ID' and whose subscription
        /// belongs to the current member on one of the watched events. It returns each term's
        /// Value, which SubscribeToAsset sets to the asset's oid token. The Select is lazy, so the
        /// string casts run only when the caller enumerates.
        /// </summary>
        private IEnumerable<string> ResolveMemberWatchedAssets() {
            var subscriptionTermType = _metaModel.GetAssetType("SubscriptionTerm");
            var subscriptionTermValueDef = subscriptionTermType.GetAttributeDefinition("Value");

            var watchedAssetsChangeEventTokens = ChangeEventTokens;

            var query = new Query2(subscriptionTermType);

            query.Selection.Add(subscriptionTermValueDef);
            query.Filter2 = new QueryFilter2(
                "AttributeToken='ID';Subscription.Subscriber=$Member;Subscription.EventDefinition=$Events", subscriptionTermType);
            query.FilterContext.Add("$Member", _contextManager.MemberContext);
            query.FilterContext.Add("$Events", watchedAssetsChangeEventTokens);

            var results = _services.Retrieve(query);

            return results.Assets.Select(asset => (string)asset.GetAttribute(subscriptionTermValueDef).Value);
        }

        /// <summary>
        /// Searches the member's SubscribesTo relation for a subscription on the asset type's
        /// changed event that has a filter term with AttributeToken 'ID' and Value equal to the oid
        /// token. It returns the first match, or Oid.Null when there is none.
        /// </summary>
        private Oid SubscriptionForAsset(Oid assetOid) {
            var memberType = _metaModel.GetAssetType("Member");
            var subscriptionType = _metaModel.GetAssetType("Subscription");

            var query = new Query2(_contextManager.MemberContext, memberType.GetAttributeDefinition("SubscribesTo"), false);
            query.Filter2.FromToken("EventDefinition=$Event;FilterTerms[AttributeToken='ID';Value=$Oid]", subscriptionType);
            query.FilterContext.Add("$Event", assetOid.AssetType.ChangedEvent.Token);
            query.FilterContext.Add("$Oid", assetOid.Token);

            var results = _services.Retrieve(query);

            return results.Assets.Count > 0 ? results.Assets[0].Oid : Oid.Null;
        }

        /// <summary>
        /// When no subscription exists nothing happens, so repeated calls are harmless. Otherwise
        /// the found subscription is removed through its type's Delete operation.
        /// </summary>
        public void UnsubscribeFromAsset(string oidToken) {
            var subscription = SubscriptionForAsset(Oid.FromToken(oidToken, _metaModel));

            if (!subscription.IsNull) {
                _services.Execute(
                    subscription.AssetType.GetOperation("Delete"), subscription,
                    new FilterContext());
            }
        }

        /// <summary>
        /// A subscription is created only when none exists, so calling this twice adds no
        /// duplicate.
        /// </summary>
        public void SubscribeToAsset(string oidToken) {
            var oid = Oid.FromToken(oidToken, _metaModel);
            var serverSubscription = SubscriptionForAsset(oid);

            if (serverSubscription.IsNull) {
                var subscriptionType = _metaModel.GetAssetType("Subscription");
                var subscriptionTermType = _metaModel.GetAssetType("SubscriptionTerm");
                
                var eventDef = oid.AssetType.ChangedEvent;

                // The localization key for the title template is built from the changed event's
                // display name.
                var translationKey = "DefaultTitle'" + eventDef.DisplayName;
                
                var injector = new AttributeInjector(_localizer.Resolve(translationKey));
                var needed = injector.NeededAttributes(oid.AssetType);
                // The asset is fetched only when the template names attributes that this type has.
                // Otherwise a bare StandardAsset holding just the oid is enough, because Translate
                // then has nothing to fill.
                var asset = (needed.Count > 0)
                    ? _dataRetriever.Retrieve(oid, needed) : new StandardAsset(oid);
                var title = injector.Translate(asset);

                var subscription = new StandardAsset(subscriptionType);

                subscription.SetAttributeValue(subscriptionType.GetAttributeDefinition("EventDefinition"), eventDef.Token);
                subscription.SetAttributeValue(subscriptionType.NameAttribute, title);
                // The subscription has to be saved first, because the term is created against its
                // momentless oid.
                var subscriptionOid = _services.Save(subscription);

                var term = _services.GetNewAsset(subscriptionTermType, subscriptionOid.Momentless);

                // The term stores the asset type's ID attribute name and the oid token.
                // SubscriptionForAsset and ResolveMemberWatchedAssets match and read these two
                // values.
                term.SetAttributeValue(subscriptionTermType.GetAttributeDefinition("AttributeToken"), oid.AssetType.IDAttribute.Name);
                term.SetAttributeValue(subscriptionTermType.GetAttributeDefinition("Value"), oid.Token);
                _services.Save(term);
            }
        }

        /// <summary>
        /// Fills $[Name] placeholders in a localized template with attribute values of an asset.
        /// </summary>
        class AttributeInjector
        {
            private const string NeedPrefix = "$[";
            private const string NeedSuffix = "]";

            private readonly string _initialContent;

            public AttributeInjector(string initialContent)
            {
                _initialContent = initialContent;
            }

            /// <summary>
            /// Keeps only the keys found by Translator.DetermineKeys that are attributes of the
            /// type; other keys are ignored. For example, 'Changed: $[Name]' on a type with a Name
            /// attribute yields a selection holding that one definition.
            /// </summary>
            public AttributeSelection NeededAttributes(IAssetType assetType)
            {
                var needed = new AttributeSelection();
                var keys = Translator.DetermineKeys(_initialContent, NeedPrefix, NeedSuffix);
                foreach (var key in keys)
                {
                    IAttributeDefinition backing;
                    if (assetType.TryGetAttributeDefinition(key, out backing))
                    {
                        needed.Add(backing);
                    }
                }
                return needed;
            }

            /// <summary>
            /// Recomputes the needed attributes from the asset's own type, so the asset must carry
            /// those values. Each value goes into a bag keyed by attribute name, which Translator
            /// substitutes into the template.
            /// </summary>
            public string Translate(Asset asset)
            {
                var needed = NeededAttributes(asset.AssetType);
                var bag = new Dictionary<string, object>();
                foreach (var definition in needed)
                {
                    bag.Add(definition.Name, asset.GetAttribute(definition).Value);
                }
                return Translator.Translate(_initialContent, GetMessageLocalizer(bag), NeedPrefix, NeedSuffix);
            }

            /// <summary>
            /// Turns each value into display text. DBNull and a null Oid become '(None)', a
            /// DateTime is formatted through DB.DateTime, and a null reference becomes 'Cannot
            /// display data.'. Anything else uses ToString.
            /// </summary>
            private static Localizer GetMessageLocalizer(IDictionary<string, object> bag)
            {
                var localizer = new Localizer();
                foreach (var key in bag.Keys)
                {
                    var value = bag[key];
                    if (value != null)
                    {
                        if (value is DBNull)
                        {
                            localizer.Add(key, "(None)");
                        }
                        else if ((value is Oid) && ((Oid) value) == Oid.Null)
                        {
                            localizer.Add(key, "(None)");
                        }
                        else if (value is DateTime)
                        {
                            localizer.Add(key, new DB.DateTime(value).ToString());
                        }
                        else
                        {
                            localizer.Add(key, value.ToString());
                        }
                    }
                    else
                    {
                        localizer.Add(key, "Cannot display data.");
                    }
                }
                return localizer;
            }
        }
    }
}
