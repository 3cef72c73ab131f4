/*
 * Updates one attribute on one asset from a dictionary of arguments, for the attribute type the
 * updater declares.
 */
using System.Collections.Generic;

namespace ElviRa.AssetRepository.Bulk.Updaters
{
    public interface IBulkAttributeTypeUpdater
    {
        AttributeType AttributeType { get; }
        void Update(Oid assetToUpdateOid, IAttributeDefinition attribDef, IDictionary<string, object> arg);
    }
}
