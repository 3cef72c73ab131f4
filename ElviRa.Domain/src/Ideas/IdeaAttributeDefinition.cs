/*
 * Describes one attribute of an Ideas asset type through the IAttributeDefinition contract, with
 * most relational and filter members fixed to null, false or true. Creating an instance registers
 * it with its asset type. SelectValue later reads values from a select result under the name the
 * meta model resolves. The subclasses override SelectValue to parse, convert, wrap or compute
 * values.
 */
using ElviRa.Data;
using ElviRa.Meta;

namespace ElviRa.Domain.Ideas {
    public class IdeaAttributeDefinition : IAttributeDefinition {

        private readonly string _orderByName;

        public IdeaAttributeDefinition(IdeaMetaModel metaModel, IdeaAssetType assetType, string name, AttributeType attributeType,
                bool isReadOnly, bool isRequired, bool isName, bool isShortName, string orderByName, bool isMultiValue = false) {
            MetaModel = metaModel;
            Name = name;
            AssetType = assetType;
            AttributeType = attributeType;
            IsReadOnly = isReadOnly;
            // Required and canned-required always match, because the caller supplies only one
            // flag.
            IsRequired = IsCannedRequired = isRequired;
            IsName = isName;
            IsShortName = isShortName;
            _orderByName = orderByName;
            IsMultivalue = isMultiValue;

            // Registration happens last, so the asset type receives a definition whose properties
            // are already set.
            assetType.AddAttributeDefinition(this);
        }

        private IdeaMetaModel MetaModel { get; set; }

        //IAttributeDefinition Members
        public string Name { get; private set; }

        public string Token {
            get {
                // For example, asset type token Idea and name Title give Idea.Title, which
                // ToString also returns.
                return AssetType.Token + "." + Name;
            }
        }

        public IAttributeDefinition Base {
            get {
                return null;
            }
        }

        public IAssetType AssetType { get; private set; }

        public AttributeType AttributeType { get; private set; }

        public bool IsReadOnly { get; private set; }

        public bool IsCannedRequired { get; private set; }

        public bool IsRequired { get; private set; }

        public bool IsRequiredByCustomer {
            get {
                return false;
            }
            // Assignments are ignored, so this reads false whatever a caller sets.
            set {}
        }

        public virtual bool IsMultivalue { get; set; }

        public IAssetType RelatedAssetType { get; set; }

        public IAttributeDefinition LeftDefinition {
            get {
                return null;
            }
        }

        public bool IsJoinedBy(IAttributeDefinition other) {
            return false;
        }

        public IAttributeDefinition RelatedAttribute {
            get {
                return null;
            }
        }

        public virtual IAttributeDefinition ReciprocalRelation {
            get {
                return null;
            }
        }

        public IAttributeDefinition OrderByAttribute {
            get {
                // Looked up by name on each access. The subclasses in this folder pass their own
                // name here, so they order by themselves.
                return AssetType.GetAttributeDefinition(_orderByName);
            }
        }

        public virtual IAttributeDefinition DisplayByAttribute {
            get {return this;}
        }

        public IAttributeDefinition VariantOf {
            get {return this;}
        }

        public string ValidValuesFilter { get; private set; }

        public string NewValidValuesFilter {
            get {
                return null;
            }
        }

        public object Coerce(object value) {
            // Conversion is delegated to AttributeDefinitionCoerce with this definition's type,
            // related asset type and meta model. IdeaFilter calls it on every filter value before
            // formatting that value.
            return AttributeDefinitionCoerce.Coerce(value, AttributeType, RelatedAssetType, MetaModel);
        }

        public string DisplayName {
            get {
                // For example, name Title on asset type token Idea yields
                // AttributeDefinition'Title'Idea.
                return string.Format("AttributeDefinition'{0}'{1}", Name, AssetType.Token);
            }
        }

        public bool IsName { get; private set; }

        public bool IsShortName { get; private set; }

        public bool IsCustom {
            get {
                return false;
            }
        }

        public bool IsCanned {
            get {
                return true;
            }
        }

        public string QuickValuesFilter {
            get {
                return null;
            }
        }

        public string NewQuickValuesFilter {
            get {
                return null;
            }
        }

        public bool IsLicensed {
            get {
                return true;
            }
        }

        public bool IsSearchable { get {return false;} }

        //Internal methods

        internal virtual object SelectValue(IdeaSelectContext ctx) {
            // The base read is a plain lookup in the select result, keyed by whatever name the
            // meta model maps this definition to. The UTC date and wrapped subclasses build on
            // this raw value.
            return ctx.Result[MetaModel.ResolveSelectName(this)];
        }

        public override string ToString() {
            return Token;
        }
    }
}
