using System.Collections;

namespace ElviRa {
    /// <summary>
    /// IBatchUpdate
    /// </summary>
    public interface IBatchUpdate {
        /// <summary>
        /// AssetType
        /// </summary>
        IAssetType AssetType {
            get;
        }
        /// <summary>
        /// AssetOid
        /// </summary>
        Oid AssetOid {
            get;
        }
        /// <summary>
        /// OID
        /// </summary>
        object OID {
            // AssetOid is typed, but OID is a plain object, so callers must cast it.
            get;
        }
        /// <summary>
        /// SetValue
        /// </summary>
        /// <param name="attribdef"></param>
        /// <param name="param"></param>
        void SetValue(IAttributeDefinition attribdef, object param);
        /// <summary>
        /// SetValues
        /// </summary>
        /// <param name="attribdef"></param>
        /// <param name="clear"></param>
        /// <param name="remove"></param>
        /// <param name="add"></param>
        void SetValues(IAttributeDefinition attribdef, bool clear, ICollection remove, ICollection add);
    }
}
