/*
 * Writes metadata: an asset type, an attribute definition, an operation together with its asset
 * type, or a non-generic collection of types.
 */
using System.Collections;

namespace ElviRa.Web.Api;

public interface IMetaWriter
{

	void WriteAssetType(IAssetType assettype);
	void WriteAttribute(IAttributeDefinition attribdef);
	void WriteOperation(IAssetType assettype, IOperation op);
	void WriteAssetTypeCollection(ICollection types);
}
