/*
 * Collects attribute values for one Ideas asset and saves them through the asset type when the
 * owning batch executes. The shared base stores the values and the saved ID. The two subclasses
 * differ only in the oid they place in the save context: Oid.Null for an insert, the target oid
 * for an update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.Meta;

namespace ElviRa.Domain.Ideas {
    public abstract partial class IdeaBatchUpdateBase : IBatchUpdate {
        protected readonly IDictionary<IAttributeDefinition, object> _newValues;
        private int _savedId;

        protected IdeaAssetType AssetType { get; }

        protected abstract ISaveContext CreateSaveContext(IdeasUserInfo ideasUserInfo);

        protected IdeaBatchUpdateBase(IdeaAssetType assetType) {
            _newValues = new Dictionary<IAttributeDefinition, object>();
            AssetType = assetType;
        }

        IAssetType IBatchUpdate.AssetType {
            get {
                return AssetType;
            }
        }

        public Oid AssetOid {
            get {
                // Built from the ID returned by the last Execute; before Execute runs, the ID is
                // 0.
                return new Oid(AssetType, _savedId);
            }
        }

        public object OID {
            get {
                throw new NotSupportedException();
            }
        }

        public void SetValue(IAttributeDefinition attribdef, object param) {
            // Definitions that fail the Is check are ignored without error.
            if(AssetType.Is(attribdef.AssetType)) {
                var attributeDefinition = Normalize(attribdef);
                // When the asset type is licensed, unlicensed attributes are dropped silently; an
                // unlicensed asset type accepts every attribute. Setting the same attribute twice
                // throws, because Dictionary.Add rejects duplicate keys.
                if(!AssetType.IsLicensed || attributeDefinition.IsLicensed) {
                    _newValues.Add(attributeDefinition, param);
                }
            }
        }

        private IAttributeDefinition Normalize(IAttributeDefinition attribdef) {
            if(attribdef.AssetType != AssetType) {
                // A definition from another asset type is swapped for this type's definition of
                // the same name, so stored values are keyed by this type's definitions.
                attribdef = AssetType.GetAttributeDefinition(attribdef.Name);
            }
            return attribdef;
        }

        public void SetValues(IAttributeDefinition attribdef, bool clear, ICollection remove, ICollection add) {
            throw new NotSupportedException();
        }

        public void Execute(IdeasUserInfo ideasUserInfo) {
            _savedId = AssetType.Save(CreateSaveContext(ideasUserInfo));
        }
    }

    public class IdeaInsert : IdeaBatchUpdateBase {

        public IdeaInsert(IdeaAssetType assettype) : base(assettype) {}

        protected override ISaveContext CreateSaveContext(IdeasUserInfo ideasUserInfo) {
            return new SaveContext(AssetType, ElviRa.Oid.Null, ideasUserInfo, _newValues);
        }
    }

    public class IdeaUpdate : IdeaBatchUpdateBase {
        private readonly Oid _oid;

        public IdeaUpdate(IdeaAssetType assettype, Oid oid) : base(assettype) {
            _oid = oid;
        }

        protected override ISaveContext CreateSaveContext(IdeasUserInfo ideasUserInfo) {
            return new SaveContext(AssetType, _oid, ideasUserInfo, _newValues);
        }
    }
}
