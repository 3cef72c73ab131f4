/*
 * Turns one single-valued relation attribute of an asset into string tokens for its original and
 * current values, and into display text for it. The constructor first checks a companion deleted
 * flag, then reads the attribute and converts whatever it holds into an Oid token through
 * ResolveOid. Text later turns those tokens back into Oids and hands one to GetText. GetText
 * prefers a display value already loaded on the asset and only otherwise asks the front-end
 * service, then localizes the result when the related display attribute is text. Subclasses can
 * pass a different display-by attribute through the protected constructor and can override
 * GetText.
 */
using ElviRa.Meta;

namespace ElviRa.Web.Util.ControlManager.Controls.DropDowns
{
    public class DropDownInfoLight : IDropDownInfoLite{
        private readonly IMetaModel _metaModel;

        /// <summary>
        /// Uses the related asset type's default display-by attribute as the attribute whose value
        /// is shown.
        /// </summary>
        public DropDownInfoLight(Asset asset, IAttributeDefinition attribdef, IMetaModel metaModel) :
            this(asset, attribdef, attribdef.RelatedAssetType.DefaultDisplayByAttribute, metaModel) {}

        protected DropDownInfoLight(Asset asset, IAttributeDefinition attribdef, IAttributeDefinition relatedDisplayBy, IMetaModel metaModel) {
            _metaModel = metaModel;
            NullDisplayText = string.Empty;
            Asset = asset;
            AttributeDefinition = attribdef;
            RelatedDisplayByAttributeDefinition = relatedDisplayBy;
            // Only text display attributes are sent through the localizer, because their stored
            // values can be localization keys.
            NeedsLocalization = RelatedDisplayByAttributeDefinition.AttributeType ==
                AttributeType.Text;
            // A deleted relation stores the null Oid token as both values. Otherwise a value stays
            // null when the attribute is not loaded on the asset, or when its original value is
            // null.
            if(IsValueDeleted) {
                OriginalValue = Value = Oid.Null.Token;
            } else {
                Oid originalOid = null, currentOid = null;
                IAttribute attrib = Asset.GetAttribute(AttributeDefinition);
                if(attrib != null) {
                    if(attrib.OriginalValue != null) {
                        originalOid = ResolveOid(metaModel, attrib.OriginalValue);
                    }
                    // The current value is resolved even when it is null: ResolveOid maps null to
                    // Oid.Null, so a loaded but empty attribute yields the null token rather than
                    // a null string.
                    currentOid = ResolveOid(metaModel, attrib.Value);
                }

                if(originalOid != null) {
                    OriginalValue = originalOid.Token;
                }

                if(currentOid != null) {
                    Value = currentOid.Token;
                }
            }
        }
        /// <summary>
        /// Asks the helper about the loaded relation attribute on every read; nothing is cached.
        /// </summary>
        public bool IsRelatedAssetClosed {
            get { return Helper.IsRelatedAssetClosed(Asset.GetAttribute(AttributeDefinition)); }
        }

        public IAttributeDefinition AttributeDefinition { get; private set; }

        public IAttributeDefinition RelatedDisplayByAttributeDefinition { get; private set; }

        public string OriginalValue { get; private set; }

        /// <summary>
        /// A deleted relation always shows NullDisplayText. Otherwise a null current Oid falls back
        /// to the original one, so a cleared value still shows what the attribute held before the
        /// edit.
        /// </summary>
        public string Text {
            get {
                if(IsValueDeleted) {
                    return NullDisplayText;
                }

                var oid = Oid.FromToken(Value, _metaModel);
                var originalOid = Oid.FromToken(OriginalValue, _metaModel);
                return GetText(oid.IsNull ? originalOid : oid);
            }
        }

        public string Value { get; private set; }

        public bool NeedsLocalization { get; private set; }
        
        public string NullDisplayText { get; private set; }
        
        public Asset Asset { get; set; }

        public Oid AssetOid {
            get { return Asset.Oid; }
        }

        /// <summary>
        /// An Oid passes through unchanged and a non-empty string is parsed as a token. Null, an
        /// empty string or any other type gives Oid.Null.
        /// </summary>
        private static Oid ResolveOid(IMetaModel metaModel, object value) {
            if(value is Oid) {
                return (Oid)value;
            }
            if(value is string && !string.IsNullOrEmpty((string)value)) {
                return Oid.FromToken((string)value, metaModel);
            }
            return Oid.Null;
        }

        /// <summary>
        /// Looks for an attribute named after the relation plus ".IsDeleted", for example
        /// "Owner.IsDeleted". The result is false when that definition does not exist, is not
        /// loaded, or holds the database null. It is recomputed on every access.
        /// </summary>
        private bool IsValueDeleted {
            get {
                string isDeletedName = AttributeDefinition.Name + ".IsDeleted";
                var def = ((INameResolver)AttributeDefinition.AssetType)[isDeletedName] as IAttributeDefinition;
                if(def != null) {
                    IAttribute attrib = Asset.GetAttribute(def);
                    if(attrib != null && !ReferenceEquals(attrib.Value, ElviRa.DB.Null))
                        return (bool)attrib.Value;
                }
                return false;
            }
        }

        /// <summary>
        /// The asset-side lookup uses AttributeDefinition.DisplayByAttribute, while the service
        /// fallback reads RelatedDisplayByAttributeDefinition from the related asset. The service
        /// is called only when nothing is loaded and the related Oid is not null.
        /// </summary>
        protected virtual string GetText(Oid relatedOid) {
            object displayValue = null;
            IAttribute displayAttrib = Asset.GetAttribute(AttributeDefinition.DisplayByAttribute);

            if(displayAttrib != null) {
                displayValue = displayAttrib.Value;
            } else if(!relatedOid.IsNull) {
                displayValue = Global.ServicesFrontEnd.RetrieveValue(relatedOid, RelatedDisplayByAttributeDefinition);
            }
            return GetDisplayText(displayValue);
        }

        /// <summary>
        /// A null database string yields NullDisplayText, which the constructor sets to an empty
        /// string. Other values are localized only when NeedsLocalization is set.
        /// </summary>
        protected string GetDisplayText(object value) {
            var display = new DB.Str(value);
            if(!display.IsNull) {
                return LocalizeIfNeeded((string)display);
            }
            return NullDisplayText;
        }

        private string LocalizeIfNeeded(string displayValue) {
            if(NeedsLocalization) {
                return Global.Loc.Resolve(displayValue);
            }

            return displayValue;
        }
    }
}
