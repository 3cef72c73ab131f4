/*
 * Shared helpers turn asset attribute values into the text used by meta events and decide which
 * attributes to read for an asset type. Display formatting and serialized formatting are kept
 * apart, so one raw value can yield both a readable string and a stable machine string. Relation
 * values are compared without their moment part, which lets a caller tell a moved reference from a
 * re-pointed one. Subclasses use the shared meta model and services object to query assets,
 * including the version just before a given one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Data;
using ElviRa.Eventing;
using ElviRa.Meta;
using static ElviRa.Services;
using ElviRa.Utility.Extensions;
using ElviRa.UnauthenticatedServices;
using ElviRa.Utility;

namespace ElviRa.EventStore.MetaStream {
    public abstract class BaseMetaEventHelper {
        /// <summary>
        /// Relation and list attribute names added to every selection, but only those the asset
        /// type actually defines; the rest are silently skipped.
        /// </summary>
        private static readonly string[] _extraAttributeNames = { 
                "BlockingIssues", "BlockedPrimaryWorkitems", "BlockedEpics",
                "Goals", "AffectedByDefects", "AffectedPrimaryWorkitems", "ChangeSets",
                "Dependants", "Dependencies", "Issues", "Requests", "Epics", "PrimaryWorkitems",
                "TargetedBy", "Workitems", "StrategicThemes", "TaggedWith", "SelectedValues",
                "AlignedWorkitems", "AlignedStrategicThemes", "AlignedOkrs",  "LinkedFrom", "LinkedTo"
            };

        /// <summary>
        /// Attributes that may be interesting but are not in selectable attrs
        /// </summary>
        protected static readonly string[] _excludedAttributes = {
            "BlockingIssues", "MorphedFrom", "MorphedInto"
        };

        /// <summary>
        /// Model used to parse tokens into Oids and by subclasses to resolve asset types.
        /// </summary>
        protected readonly IMetaModel _metaModel;
        /// <summary>
        /// Query entry point built from the same model and data store; used for every retrieval in
        /// these helpers.
        /// </summary>
        protected readonly ServicesServices _services;

        public BaseMetaEventHelper(IMetaModel metaModel, IDataStore dataStore) {
            _services = new BackdoorServices(metaModel, dataStore);
            _metaModel = metaModel;
        }

        /// <summary>
        /// Numeric and date values are wrapped in the DB types so their ToString gives the display
        /// format; any other value falls back to its own ToString.
        /// </summary>
        protected static string DisplayValue(object value, IAttributeDefinition attr) {
            if (attr.AttributeType == AttributeType.Numeric) {
                return new DB.Real(value).ToString();
            }
            if (attr.AttributeType == AttributeType.Date) {
                return new DB.DateTime(value).ToString();
            }
            return value.ToString();
        }

        /// <summary>
        /// Doubles and DateTimes get fixed, culture-free forms (DoubleExtensions.Serialize and ISO
        /// 8601), so the same value always serializes to the same string.
        /// </summary>
        protected static string SerializeValue(object value) {
            if (value is double) {
                return DoubleExtensions.Serialize((double) value);
            }
            if (value is System.DateTime) {
                return ((System.DateTime) value).ToIso8601();
            }
            return value.ToString();
        }

        /// <summary>
        /// Parses the token and drops its moment, so two references to the same asset at different
        /// moments yield the same token.
        /// </summary>
        protected string GetMomentlessValue(object value) {
            Oid current = Oid.FromToken(value.ToString(), _metaModel);
            return current.Momentless.Token;
        }

        /// <summary>
        /// True only when newValue points to an asset the list already references but at a
        /// different moment; e.g. a list holding asset A at one moment and newValue being A at
        /// another gives true, while an exact match or an unrelated asset gives false.
        /// </summary>
        protected bool ChangesMomentOnly(object newValue, IList valueList) {
            var oldOids = valueList.Cast<object>().Select(value => GetMomentlessValue(value)).ToList();
            string momentlessNewValue = GetMomentlessValue(newValue);
            return oldOids.Contains(momentlessNewValue) && !valueList.Contains(newValue);
        }

        /// <summary>
        /// Single-valued attributes return their DisplayByAttribute, which may be null. Multivalue
        /// attributes without a related type fall back to themselves. Multivalue relations resolve
        /// a dotted path on the owning type; e.g. an attribute named Owners whose related type
        /// displays by Name resolves "Owners.Name".
        /// </summary>
        protected static IAttributeDefinition GetDisplayDefinition(IAttributeDefinition attr) {
            if (!attr.IsMultivalue) {
                return attr.DisplayByAttribute;
            }
            if (attr.RelatedAssetType == null) {
                return attr.DisplayByAttribute ?? attr;
            }
            return
                attr.AssetType.GetAttributeDefinition(attr.Name + "." + attr.RelatedAssetType.DefaultDisplayByAttribute.Name);
        }

        /// <summary>
        /// Order is basic attributes, then the extra names, then custom ones; the excluded names
        /// are removed last, so they drop out whichever group added them.
        /// </summary>
        protected AttributeSelection GetAttributeSelection(IAssetType assetType) {
            var asList = new List<IAttributeDefinition>();
            ICollection<IAttributeDefinition> native = assetType.GetBasicAttributeDefinitions();
            List<IAttributeDefinition> customs = assetType.GetAllAttributeDefinitions().Where(attr => attr.IsCustom).ToList();
            var extraAttributeDefs = new List<IAttributeDefinition>();
            _extraAttributeNames.ForEach(x => {
                IAttributeDefinition def;
                if (assetType.TryGetAttributeDefinition(x, out def)) {
                    extraAttributeDefs.Add(def);
                }
            });
            asList.AddRange(native);
            asList.AddRange(extraAttributeDefs);
            asList.AddRange(customs);
            asList.RemoveAll(attr => _excludedAttributes.Contains(attr.Name));
            return new AttributeSelection(asList);
        }

        /// <summary>
        /// Asks for the version just before this Oid, counting deleted assets too; any returned
        /// asset means this event changed an existing asset rather than created it.
        /// </summary>
        protected bool GetHasPrior(Oid assetOid) {
            var query = new Query2(assetOid.JustBeforeMe()) {ConsiderDeleted = true};
            return _services.Retrieve(query).Assets.Count > 0;
        }
    }
}
