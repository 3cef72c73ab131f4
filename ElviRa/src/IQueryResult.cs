/*
 * A query result: the returned assets and the total count available.
 */
namespace ElviRa
{
    public interface IQueryResult
    {
        AssetList Assets { get; set; }
        int TotalAvailable { get; set; }
    }
}
