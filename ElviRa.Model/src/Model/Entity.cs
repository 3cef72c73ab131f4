/*
 * Wraps one asset, identified by an oid, and sends reads and writes to injected helpers. The
 * repository initializes each instance twice. The first time is through IMetaAware, with either an
 * oid or a loaded asset plus an association finder. The second time is through IWorkable, with a
 * unit of work. Reads load attributes lazily through the finder when the entity was built from an
 * oid only. Writes change the local asset and queue it on the unit of work, so nothing is
 * persisted until that unit of work runs its queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.Contract;

namespace ElviRa.Model {
    public class Entity : IMetaAware, IWorkable {
        private Oid _oid;
        private Asset _asset;

        private IAssociationFinder _finder;
        /// <summary>
        /// Stays false for entities built from an oid until FetchData replaces the placeholder
        /// asset with the fetched one.
        /// </summary>
        private bool _loaded;
        private IUnitOfWork _unitOfWork;

        void IWorkable.InitializeWith(IUnitOfWork unitOfWork) {
            _unitOfWork = unitOfWork;
        }

        void IMetaAware.InitializeWith(Oid oid, IAssociationFinder finder) {
            _oid = oid;
            // A StandardAsset placeholder lets attribute writes proceed without first loading the
            // asset.
            _asset = new StandardAsset(_oid);
            _finder = finder;
	        Initialize();
        }

        void IMetaAware.InitializeWith(Asset asset, IAssociationFinder finder) {
            _oid = asset.Oid;
            _asset = asset;
            _finder = finder;
            Initialize();

            // Set after Initialize, so an asset passed in is treated as already loaded and
            // FetchData never queries it again.
            _loaded = true;
        }

        private void CheckUnitOfWork() {
            if(_unitOfWork == null) {
                throw new InvalidOperationException("Entity has not been initialized with a unit of work.");
            }
        }

        protected void Execute(string operationName) {
            var operation = _asset.AssetType.GetOperation(operationName);
            // The operation is only queued, with an empty argument table; it runs when the unit of
            // work sends.
            CheckUnitOfWork();
            _unitOfWork.Add(operation, new Hashtable(), _oid);
        }

        protected void SetAttributeValue(string attributeName, object value) {
            // Entity values are written as their oid, so references to other entities are stored
            // by identity.
            var objectValue = value is Entity ? ((Entity) value)._oid : value;
            var definition = _asset.AssetType.GetAttributeDefinition(attributeName);

            // Multivalue attributes get the value appended; single-value attributes are
            // overwritten.
            if(definition.IsMultivalue) {
                _asset.AddAttributeValue(definition, objectValue);
            } else {
                _asset.SetAttributeValue(definition, objectValue);
            }

            CheckUnitOfWork();
            // The whole asset is queued. UnitOfWork keeps one save per oid and asset type, so
            // several sets on one entity queue only a single save.
            _unitOfWork.Add(_asset);
        }

		protected virtual void Initialize() { }

        protected virtual IEnumerable<T> GetAssociated<T>(string relationToken) where T : Entity, new() {
            return _finder.FindAssociated<T>(this, relationToken);
        }

        Oid IMetaAware.Oid { get { return _oid; } }

        public static implicit operator Oid(Entity entity) {
            return entity._oid;
        }

        public virtual Oid ToOid() { return _oid; }

        public virtual string ToOidToken() { return _oid.Token; }

        protected T GetAttribute<T>(string key) {
            FetchData();
            var value = _asset.GetAttribute(_asset.AssetType.GetAttributeDefinition(key)).Value;
            // For example, a missing Name read as string gives null, and a missing int gives 0.
            return value == DB.Null ? default(T) : (T) value; // T is often value type
        }

        private void FetchData() {
            if (!_loaded) {
                _asset = _finder.Fetch(_oid);
                _loaded = true;
            }
        }

        public override string ToString() {
            // An unsaved entity whose oid is null prints as "New " followed by its asset type
            // token.
            return !_oid.IsNull ? _oid.Token : "New " + _asset.AssetType.Token;
        }

        public override bool Equals(object obj) {
            var entity = obj as Entity;
            // An entity with a null oid is never equal to anything, not even itself, so unsaved
            // entities don't merge in sets or lookups.
            return entity != null && !_oid.IsNull && _oid == entity._oid;
        }

        public override int GetHashCode() {
            return _oid.GetHashCode();
        }
    }
}
