/*
 * Reads attribute values by name as a list, a single value or a try-get, and gives the asset type
 * and whether the asset is new.
 */
using System.Collections;

namespace ElviRa
{
    public interface IGetAttributeBag
    {
        IList GetAttributeValues(string attributeName);
        object GetAttributeValue(string attributeName);
        bool TryGetAttributeValue(string attributeName, out object value);
        bool IsNewAsset { get; }
        IAssetType AssetType { get; }
    }
}
