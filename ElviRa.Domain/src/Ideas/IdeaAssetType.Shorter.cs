/*
 * Models one asset type of the Ideas domain as a registry of attribute definitions and operations,
 * both kept in dictionaries keyed by name. The constructor records the meta model, the token, the
 * base type's token and the names of the name, description and default-order attributes.
 * AddAttributeDefinition and AddOperation then fill the dictionaries that every lookup reads. The
 * well-known attributes are found by name when they are read, so they only resolve after their
 * definitions are added. Save checks the context and then hands the work to the ISaveAsset given
 * at construction.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using ElviRa.Meta;

namespace ElviRa.Domain.Ideas {
    public partial class IdeaAssetType : IIdeaAssetType, IAssetType, INameResolver {
        public IdeaAssetType(IMetaModel metaModel, string token, string nameDefintion, string descriptionDefinition, string defaultOrderByDefinition, string baseType, ISaveAsset saver) {
            _attributeDefinitions = new Dictionary<string, IAttributeDefinition>();
            _operations = new Dictionary<string, IOperation>();
            _metaModel = metaModel;
            Token = token;
            _nameDef = nameDefintion;
            _descriptionDef = descriptionDefinition;
            _defaultOrderByDef = defaultOrderByDefinition;
            _baseType = baseType;
            _saver = saver;
        }

        public void AddAttributeDefinition(IdeaAttributeDefinition attributeDefinition) {
            // Keyed by the definition's own Name; adding a second definition with the same name
            // replaces the first rather than throwing.
            _attributeDefinitions[attributeDefinition.Name] = attributeDefinition;
        }

        public void AddOperation(IdeaOperation operation) {
            _operations[operation.Name] = operation;
        }

        public object ResolveName(string name) {
            // Goes through the indexer, so an operation name resolves too; the exception text says
            // attribute even when neither kind matched.
            var meta = this[name];
            if(meta == null) {
                throw new MetaException("Invalid attribute name", name);
            }
            return meta;
        }

        public object this[string name] {
            get {
                IAttributeDefinition attrib;
                // Attributes are searched before operations, so when both share a name the
                // attribute is returned and the operation cannot be reached here.
                if(_attributeDefinitions.TryGetValue(name, out attrib)) {
                    return attrib;
                }
                IOperation op;
                return _operations.TryGetValue(name, out op) ? op : null;
            }
        }

        /// <summary>
        /// Looked up through the meta model on every read rather than cached; a null or empty base
        /// token means there is no base.
        /// </summary>
        public IAssetType Base => !string.IsNullOrEmpty(_baseType) ? _metaModel.GetAssetType(_baseType) : null;

        public IAssetType Root => this;

        public bool Is(IAssetType targetType) {
            var current = this as IAssetType;
            // Walks this type and then each Base in turn, comparing by reference; e.g. for A whose
            // base is B, A.Is(B) checks A, moves to B and returns true, while B.Is(A) ends at B's
            // null Base and returns false.
            while (current != null) {
                if (current == targetType) {
                    return true;
                }
                current = current.Base;
            }
            return false;
        }

        public IEnumerable<IAssetType> AssetTypes => Enumerable.Empty<IAssetType>();

        /// <summary>
        /// A new one-element array on each read, holding only this type.
        /// </summary>
        public ICollection<IAssetType> ConcreteAssetTypes => new IAssetType[] { this };

        public bool HasTypes => false;

        public bool IsLicensed => true;

        public IAttributeDefinition GetAttributeDefinition(string name) {
            IAttributeDefinition attrib;
            if(_attributeDefinitions.TryGetValue(name, out attrib)) {
                return attrib;
            }
            throw new MetaException("Invalid attribute name", name);
        }

        public ICollection<IAttributeDefinition> GetAllAttributeDefinitions() {
            // Returns the dictionary's live value collection, so definitions added later appear in
            // it.
            return _attributeDefinitions.Values;
        }

        public ICollection<IAttributeDefinition> GetBasicAttributeDefinitions() {
            return new IAttributeDefinition[0];
        }


        public IOperation GetOperation(string name) {
            IOperation op;
            if(_operations.TryGetValue(name, out op)) {
                return op;
            }
            throw new MetaException("Invalid operation name", name);
        }

        public ICollection<IOperation> GetAllOperations() {
            return _operations.Values;
        }

        /// <summary>
        /// A null or empty name gives null, but a non-empty name that was never added throws
        /// MetaException.
        /// </summary>
        private IAttributeDefinition FindAttributeDefinition(string name) {
            return !string.IsNullOrEmpty(name) ? GetAttributeDefinition(name) : null;
        }

        /// <summary>
        /// Unlike FindAttributeDefinition, an unknown name also yields null instead of throwing.
        /// </summary>
        private IAttributeDefinition SafeFindAttributeDefinition(string name) {
            if(string.IsNullOrEmpty(name)) {
                return null;
            }
            IAttributeDefinition def;
            TryGetAttributeDefinition(name, out def);
            return def;
        }

        /// <summary>
        /// Throws MetaException unless an attribute named ID was added; the same holds for
        /// IsDeletable and IsReadOnly below.
        /// </summary>
        public IAttributeDefinition IDAttribute => GetAttributeDefinition("ID");

        public IAttributeDefinition NameAttribute => FindAttributeDefinition(_nameDef);

        public IAttributeDefinition ShortNameAttribute => null;

        public IAttributeDefinition DescriptionAttribute => FindAttributeDefinition(_descriptionDef);

        public IAttributeDefinition DeletableAttribute => GetAttributeDefinition("IsDeletable");

        public IAttributeDefinition ReadOnlyAttribute => GetAttributeDefinition("IsReadOnly");

        public IAttributeDefinition DefaultOrderByAttribute => FindAttributeDefinition(_defaultOrderByDef);

        public IAttributeDefinition DefaultDisplayByAttribute => NameAttribute;

        public IAttributeDefinition DefaultHierarchyAttribute => null;

        public IAttributeDefinition ExternalReferenceAttribute => SafeFindAttributeDefinition("ExternalReference");

        public IAttributeDefinition SecurityScopeRelation => null;

        public IAttributeDefinition SecureViaRelation => null;

        public IAttributeDefinition ScopeRelation => null;

        /// <summary>
        /// Each read builds a new NamedBitCollection, so changes made to a returned instance are
        /// not kept.
        /// </summary>
        public NamedBitCollection ViewRights => new NamedBitCollection();

        public NamedBitCollection UpdateRights => new NamedBitCollection();

        public NamedBitCollection UpdatePrivileges => new NamedBitCollection();

        public bool UseViewPermissionsForUpdate => false;

        public NamedBitCollection ActualUpdateRights => new NamedBitCollection();

        /// <summary>
        /// Example: Token Idea gives AssetType'Idea.
        /// </summary>
        public string DisplayName => String.Concat("AssetType'", Token);

        public bool IsCanned => true;

        public bool TryGetAttributeDefinition(string name, out IAttributeDefinition def) {
            return _attributeDefinitions.TryGetValue(name, out def);
        }

        public bool TryGetOperation(string name, out IOperation op) {
            return _operations.TryGetValue(name, out op);
        }

        public override string ToString() {
            return Token;
        }

        public int Save(ISaveContext context) {
            // The context's type must be this very instance; this is checked before the saver, so
            // a mismatch is reported even when no saver exists.
            if(context.AssetType != this) {
                throw new NotSupportedException($"{Token} cannot save asset of type {context.AssetType.Token}");
            }
            if(_saver == null) {
                throw new NotSupportedException("Unable to save " + Token);
            }
            return _saver.Save(context);
        }
    }
}
