/*
 * Provides the editable asset that stores attribute objects keyed by attribute definition, plus
 * optional children and related-asset lists. Attribute objects are created on first write or load,
 * and are single- or multi-value according to the definition. Every lookup first resolves a
 * definition from a base asset type to this asset's own type, so one attribute never ends up under
 * two keys. Cloning makes a deep copy bound to the new asset. GroupAsset is a view-only variant
 * that turns off this resolution and redirects loads to the grouping relation's owning type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;

namespace ElviRa
{
    public class StandardAsset : Asset
    {
        private readonly IAssetType _assettype;
        private Oid _oid;

        public StandardAsset(IAssetType assettype) : this(assettype, Oid.Null)
        { }

        /// <summary>
        /// Filled lazily by FindAttribute, so an attribute that was never set or loaded is simply
        /// absent.
        /// </summary>
        private readonly IDictionary<IAttributeDefinition, Attribute> _attributes = new Dictionary<IAttributeDefinition, Attribute>();
        /// <summary>
        /// Lazy, so assets without related lists never allocate the dictionary.
        /// </summary>
        private readonly Lazy<IDictionary<IAttributeDefinition, AssetList>> _related
            = new Lazy<IDictionary<IAttributeDefinition, AssetList>>(() => new Dictionary<IAttributeDefinition,AssetList>());
        
        /// <summary>
        /// A non-null oid must carry this exact asset type, compared by reference, not a subtype.
        /// </summary>
        public StandardAsset(IAssetType assettype, Oid oid)
        {
            if (!oid.IsNull && ! ReferenceEquals(assettype, oid.AssetType))
            {
                throw new ArgumentOutOfRangeException("oid", oid, "OID must be NULL or correct AssetType");
            }
            _assettype = assettype;
            _oid = oid;
        }

        /// <summary>
        /// Takes the asset type from the oid itself, so the oid must have one.
        /// </summary>
        public StandardAsset(Oid oid)
        {
            if (oid.AssetType == null)
            {
                throw new ArgumentOutOfRangeException("oid", oid, "Cannot initialize Asset with NULL Oid");
            }
            _assettype = oid.AssetType;
            _oid = oid;
        }

        /// <summary>
        /// Clones each attribute against this new asset so edits to the copy do not reach the
        /// source; the related map is copied only if the source ever created it.
        /// </summary>
        protected StandardAsset(StandardAsset other)
        {
            _assettype = other._assettype;
            _oid = other._oid;
            foreach (var entry in other._attributes)
            {
                _attributes.Add(entry.Key, entry.Value.Clone(this));
            }
            if (other._children != null)
            {
                _children = other._children.Clone();
            }
            if (other._related.IsValueCreated)
            {
                foreach (var entry in other._related.Value)
                {
                    _related.Value[entry.Key] = entry.Value.Clone();
                }
            }
        }

        public override IAssetType AssetType => _assettype;

        public override Oid Oid
        {
            get => _oid;
            // Only the identity can change; the asset type must be the same instance.
            set
            {
                if (!ReferenceEquals(value.AssetType, _assettype))
                {
                    throw new OidException("Cannot change this asset's AssetType", value.Token);
                }
                _oid = value;
            }
        }


        public override IEnumerable<IAttribute> Attributes => _attributes.Values;

        private AssetList _children;
        public override AssetList Children => _children;

        public override bool IsViewOnly => false;

        /// <summary>
        /// Unlike FindAttribute this never creates an attribute and returns null when none exists.
        /// </summary>
        public override IAttribute GetAttribute(IAttributeDefinition attribdef)
        {
            attribdef = ResolveAttributeDefinition(attribdef);
            Attribute result;
            _attributes.TryGetValue(attribdef, out result);
            return result;
        }

        public override void SetAttributeValue(IAttributeDefinition attribdef, object value)
        {
            FindAttribute(attribdef).SetValue(value);
        }

        public override void AddAttributeValue(IAttributeDefinition attribdef, object value)
        {
            FindAttribute(attribdef).AddValue(value);
        }

        public override void RemoveAttributeValue(IAttributeDefinition attribdef, object value)
        {
            FindAttribute(attribdef).RemoveValue(value);
        }

        public override void LoadAttribute(IAttributeDefinition attribdef, object value)
        {
            FindAttribute(attribdef).LoadValue(value);
        }

        public override void SumAttribute(IAttributeDefinition attribdef, object value)
        {
            FindAttribute(attribdef).SumValue(value);
        }

        /// <summary>
        /// Goes through ForceValue, so read-only checks are bypassed for calculated values.
        /// </summary>
        public override void SetCalculatedAttribute(IAttributeDefinition attribdef, object value)
        {
            FindAttribute(attribdef).ForceValue(value);
        }

        public override void LoadChildren(AssetList children)
        {
            _children = children;
        }

        public override void AcceptChanges()
        {
            foreach (var attrib in _attributes.Values)
            {
                attrib.AcceptChanges();
            }
        }

        public override void RejectChanges()
        {
            foreach (var attrib in _attributes.Values)
            {
                attrib.RejectChanges();
            }
        }

        /// <summary>
        /// When the definition belongs to a base type of this asset's type, this swaps in this
        /// type's definition of the same name. For example, a definition owned by type B passed to
        /// an asset of type D, where D.Is(B), becomes D.GetAttributeDefinition(name), which keeps
        /// the dictionary key consistent.
        /// </summary>
        protected virtual IAttributeDefinition ResolveAttributeDefinition(IAttributeDefinition attribdef)
        {
            var attribtype = attribdef.AssetType;
            if (!ReferenceEquals(AssetType, attribtype) && AssetType.Is(attribtype))
            {
                attribdef = AssetType.GetAttributeDefinition(attribdef.Name);
            }
            return attribdef;
        }

        /// <summary>
        /// Creates and stores the attribute on first use, so every setter and loader works on a new
        /// asset without preparation.
        /// </summary>
        private Attribute FindAttribute(IAttributeDefinition attribdef)
        {
            if (attribdef == null)
            {
                throw new ArgumentNullException("attribdef");
            }
            attribdef = ResolveAttributeDefinition(attribdef);
            Attribute result;
            if (!_attributes.TryGetValue(attribdef, out result))
            {
                result = BuildAttribute(attribdef);
                _attributes.Add(attribdef, result);
            }
            return result;
        }

        protected virtual Attribute BuildAttribute(IAttributeDefinition attribdef)
        {
            return attribdef.IsMultivalue ? new MultiValueAttribute(attribdef, this) : new SingleValueAttribute(attribdef, this);
        }

        /// <summary>
        /// Reads the validator attribute through GetAttribute, so that attribute must already be
        /// loaded with a boolean value.
        /// </summary>
        public override bool IsOperationValid(IOperation op)
        {
            return (bool) GetAttribute(op.ValidatorAttribute).Value;
        }

        public override Asset Clone()
        {
            return new StandardAsset(this);
        }

        public override void LoadRelatedAssets(IAttributeDefinition relation, AssetList relatedAssets)
        {
            _related.Value[ResolveAttributeDefinition(relation)] = relatedAssets;
        }

        /// <summary>
        /// Checks IsValueCreated so that listing relations does not create the dictionary.
        /// </summary>
        public override IEnumerable<IAttributeDefinition> Relations => _related.IsValueCreated ? _related.Value.Keys : Enumerable.Empty<IAttributeDefinition>();

        /// <summary>
        /// Throws KeyNotFoundException if that relation was never loaded.
        /// </summary>
        public override AssetList GetRelatedAssets(IAttributeDefinition relation)
        {
            return _related.Value[ResolveAttributeDefinition(relation)];
        }

        public override void AssignAttributeValue(IAttributeDefinition attributeDefinition, Oid context)
        {
            FindAttribute(attributeDefinition).AssignValue(context);
        }
    }

    /// <summary>
    /// A read-only asset standing for one grouping value of a relation attribute.
    /// </summary>
    class GroupAsset : StandardAsset
    {
        private IAttributeDefinition _groupby;

        /// <summary>
        /// With a null oid the asset type comes from the relation's target type; otherwise it comes
        /// from the oid.
        /// </summary>
        public GroupAsset(IAttributeDefinition groupby, Oid oid) : base(oid.IsNull ? groupby.RelatedAssetType : oid.AssetType, oid)
        {
            if (groupby == null)
            {
                throw new ArgumentNullException("groupby");
            }
            if (groupby.AttributeType != AttributeType.Relation)
            {
                throw new ArgumentOutOfRangeException("groupby", groupby.AttributeType, "GroupBy attribute must be a Relation");
            }
            _groupby = groupby;
        }

        protected GroupAsset(GroupAsset other)
            : base(other)
        {
            _groupby = other._groupby;
        }
        
        /// <summary>
        /// Definitions are used exactly as given, with no remapping to the asset's own type.
        /// </summary>
        protected override IAttributeDefinition ResolveAttributeDefinition(IAttributeDefinition attribdef)
        {
            return attribdef;
        }

        public override bool IsViewOnly => true;

        /// <summary>
        /// Swaps each definition for the same-named one on the asset type that owns the grouping
        /// relation, before storing it.
        /// </summary>
        public override void LoadAttribute(IAttributeDefinition attribdef, object value)
        {
            base.LoadAttribute(_groupby.AssetType.GetAttributeDefinition(attribdef.Name), value);
        }

        public override Asset Clone()
        {
            return new GroupAsset(this);
        }
    }
}
