/*
 * Writes API responses: single assets, attributes or oids, or paged lists. Each list or historical
 * method also takes the total count, page size and page start, so the output can say which slice
 * of the total it holds.
 */
namespace ElviRa.Web.Api;

public interface IApiWriter
{
	void WriteAssetList(AssetList assets, int total, int pagesize, int pagestart);
	void WriteAsset(Asset asset);
	void WriteAttribute(IAttribute attrib);
	void WriteOid(Oid oid);
	void WriteHistoricalAssetList(AssetList assets, int total, int pagesize, int pagestart);
	/// <summary>
	/// Takes an AssetList and paging values even though it writes a single historical asset.
	/// </summary>
	void WriteHistoricalAsset(AssetList assets, int total, int pagesize, int pagestart);
	void WriteHistoricalAttribute(AssetList assets, IAttributeDefinition attribdef, int total, int pagesize, int pagestart);
}
