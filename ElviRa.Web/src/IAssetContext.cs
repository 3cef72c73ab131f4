/*
 * Two one-property contracts that expose the asset context and the asset list context as strings.
 */
namespace ElviRa.Web;

public interface IAssetContext
{
    string AssetContext { get; }
}

public interface IAssetListContext
{
	string AssetListContext { get; }
}
