/*
 * Generic base for lightweight assets. TComponent is the concrete derived type and TManager is the
 * manager that creates it, and the new() constraint lets the manager build instances with an
 * object initializer. TryGetAttributeValue and GetAttributeValueOrDefault both read through
 * GetAttributeValue, which this class does not override. Change tracking, relations, children and
 * cloning all throw here.
 */
using System.Collections.Generic;

namespace ElviRa {
    /// <summary>
    /// Minimal asset that carries only an Oid and its manager. Most Asset members throw
    /// NotImplementedException.
    /// </summary>
    public abstract class LightAsset<TComponent, TManager> : Asset where TComponent : LightAsset<TComponent,TManager>, new() where TManager : LightAssetManager<TComponent, TManager> {
        /// <summary>
        /// LightAssetManager's CreateAsset assigns this together with Oid right after the
        /// parameterless constructor runs.
        /// </summary>
        public TManager AssetCreator { get; set; }

        /// <summary>
        /// The setter is public because the manager's object initializer assigns the Oid after
        /// construction.
        /// </summary>
        public override Oid Oid { get; set; }

        public override IEnumerable<IAttribute> Attributes {
            get { throw new System.NotImplementedException(); }
        }

        public override AssetList Children {
            get { throw new System.NotImplementedException(); }
        }

        public override bool IsViewOnly {
            // Always false. Unlike most neighbouring members it does not throw, so callers that
            // check view-only status still work.
            get { return false; }
        }

        public override IEnumerable<IAttributeDefinition> Relations {
            get { throw new System.NotImplementedException(); }
        }

        public override void AcceptChanges() {
            throw new System.NotImplementedException();
        }

        public override void AddAttributeValue(IAttributeDefinition attribdef, object value) {
            throw new System.NotImplementedException();
        }

        public override void AssignAttributeValue(IAttributeDefinition attribdef, Oid oid) {
            throw new System.NotImplementedException();
        }

        public override Asset Clone() {
            throw new System.NotImplementedException();
        }

       
        /// <summary>
        /// Returns true only when a value exists that is neither null nor DBNull.
        /// </summary>
        public override bool TryGetAttributeValue(IAttributeDefinition attributeDefinition, out object value)
        {
            // The out value is set even when the result is false. For example, a stored DBNull
            // comes back in value while the method returns false.
            value = GetAttributeValue(attributeDefinition);
            return (value != null) && (!(value is System.DBNull));
        }

        /// <summary>
        /// A null definition yields the default. A null value also yields the default, but a DBNull
        /// value is cast to T and throws unless T accepts it.
        /// </summary>
        public override T GetAttributeValueOrDefault<T>(IAttributeDefinition attributeDefinition, T defaultValue)
        {
         
            if (attributeDefinition == null)
            {
                return defaultValue;
            }
            // The cast runs after the null fallback. A stored boxed int 5 read with T as int
            // returns 5, and null returns defaultValue. The same boxed int read with T as long
            // throws InvalidCastException, because unboxing needs the exact type.
            return (T)(GetAttributeValue(attributeDefinition) ?? defaultValue);
        }

        public override AssetList GetRelatedAssets(IAttributeDefinition relation) {
            throw new System.NotImplementedException();
        }

        public override bool IsOperationValid(IOperation op) {
            throw new System.NotImplementedException();
        }

        public override void LoadChildren(AssetList children) {
            throw new System.NotImplementedException();
        }

        public override void LoadRelatedAssets(IAttributeDefinition relation, AssetList relatedAssets) {
            throw new System.NotImplementedException();
        }

        public override void RejectChanges() {
            throw new System.NotImplementedException();
        }

        public override void RemoveAttributeValue(IAttributeDefinition attribdef, object value) {
            throw new System.NotImplementedException();
        }

        public override void SetAttributeValue(IAttributeDefinition attribdef, object value) {
            throw new System.NotImplementedException();
        }

        public override void SetCalculatedAttribute(IAttributeDefinition attribdef, object value) {
            throw new System.NotImplementedException();
        }

        public override void SumAttribute(IAttributeDefinition attribdef, object value) {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Attribute.FromXml calls GetAttribute whenever it is given an asset. Passing one of these
        /// assets to it therefore throws at this point.
        /// </summary>
        public override IAttribute GetAttribute(IAttributeDefinition attribdef) {
            throw new System.NotImplementedException();
        }
    }
}
