/*
 * Fills $[Name] placeholders in a localized message template with values read from an asset.
 * GetNeeds resolves the template, extracts the placeholder keys and keeps those that name
 * attributes of the asset type, plus ChangedBy when the type defines it. GetMessage reads those
 * attribute values into a bag and lets the caller change the bag. It then adds object-id entries
 * and passes the bag, converted to display text by GetMessageLocalizer, to Translator for
 * substitution.
 */
using System;
using ElviRa.Domain.Operations;
using ElviRa.EntityStorage;
using ElviRa.Localization;
using ElviRa.Web.Util;

namespace ElviRa.Web {
    public class MessageReformatter : IMessageReformatter {
        private const string NeedPrefix = "$[";
        private const string NeedSuffix = "]";

        protected readonly ILocalizerResolver _localizer;
        protected readonly IWebApplicationConfiguration _appConfig;

        public MessageReformatter(ILocalizerResolver localizer, IWebApplicationConfiguration appConfig) {
            _localizer = localizer;
            _appConfig = appConfig;
        }

        public AttributeSelection GetNeeds(IAssetType assetType, string message) {
            var needs = new AttributeSelection();
            // The message is resolved through the localizer before its keys are extracted, so a
            // resource key can be passed. Keys that name no attribute of the type are skipped
            // silently.
            var keys = Translator.DetermineKeys(_localizer.Resolve(message), NeedPrefix, NeedSuffix);
            foreach (var key in keys) {
                IAttributeDefinition def;
                if (assetType.TryGetAttributeDefinition(key, out def)) {
                    needs.Add(def);
                }
            }

            // ChangedBy is selected even when the template does not use it, so GetMessage can read
            // it and add its object id.
            IAttributeDefinition changedByAttr;
            if (assetType.TryGetAttributeDefinition("ChangedBy", out changedByAttr)) {
                needs.Add(changedByAttr);
            }
            return needs;
        }

        public virtual string GetMessage(Asset asset, string message, Action<System.Collections.Generic.Dictionary<string, object>> bagModifier) {
            var localizedMessage = _localizer.Resolve(message);
            var needs = GetNeeds(asset.AssetType, localizedMessage);

            var bag = new System.Collections.Generic.Dictionary<string, object>();
            foreach (var attribute in needs) {
                bag.Add(attribute.Name, asset.GetAttribute(attribute).Value);
            }
            if (bagModifier != null) {
                // The modifier runs before the Oid.Momentless and ChangedBy.Oid.Momentless keys
                // are added. If it adds either key itself, the later Dictionary.Add throws
                // ArgumentException.
                bagModifier(bag);
            }
            bag.Add("Oid.Momentless", asset.Oid.Momentless);

            IAttribute attr;
            if (asset.TryGetAttribute("ChangedBy", out attr)) {
                // The cast requires the ChangedBy value to be an Oid.
                var changedByOid = (Oid) attr.Value;
                bag.Add("ChangedBy.Oid.Momentless", changedByOid.Momentless);
            }

            return Translator.Translate(localizedMessage, GetMessageLocalizer(bag), NeedPrefix, NeedSuffix);
        }


        /// <summary>
        /// Converts each bag value to text. A null value gives "Cannot display data.". DBNull or a
        /// null Oid gives "(None)". A DateTime keeps only its date part, formatted through
        /// DB.DateTime. Any other value uses its ToString.
        /// </summary>
        private static Localizer GetMessageLocalizer(System.Collections.Generic.Dictionary<string, object> bag) {
            var localizer = new Localizer();
            foreach (var key in bag.Keys) {
                var value = bag[key];
                if (value != null) {
                    if (value is DBNull || (value as Oid) == Oid.Null) {
                        localizer.Add(key, "(None)");
                    }else if (value is DateTime) {
                        // Taking .Date drops the time of day before formatting, so two moments on
                        // the same day display the same.
                        localizer.Add(key, new DB.DateTime(((DateTime)value).Date).ToString());
                    } else {
                        localizer.Add(key, value.ToString());
                    }
                } else {
                    localizer.Add(key, "Cannot display data.");
                }
            }
            return localizer;
        }
    }
}
