/*
 * Runs queries, optionally with an asset creator, and creates a new asset of a type in a context.
 */
namespace ElviRa
{
    public interface IRetrieveData
    {
        QueryResult Retrieve(IQuery2 query);
        QueryResult Retrieve(IQuery2 query, IAssetCreator assetCreator);
        Asset GetNewAsset(IAssetType assetType, Oid context);
    }
}
