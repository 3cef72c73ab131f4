/*
 * Picks a display label for an asset: the first of its name, short name and ID attributes that its
 * type defines and the asset holds, formatted through AssetFormatter, falling back to "Unknown".
 * GetSelection yields those same attributes in the same order, so a query can select them.
 */
using System.Collections.Generic;
 
using ElviRa.Web.Util;

namespace ElviRa.Web.Helpers
{
    public class AssetDisplayNameHelper
    {
        public static IEnumerable<IAttributeDefinition> GetSelection(IAssetType assetType)
        {
            if (assetType.NameAttribute != null)
                yield return assetType.NameAttribute;
            if (assetType.ShortNameAttribute != null)
                yield return assetType.ShortNameAttribute;
            if (assetType.IDAttribute != null)
                yield return assetType.IDAttribute;
        }
    
        public static string GetValue(Asset asset)
        {
            IAttribute name = null;
            IAttribute shortName = null;
            IAttribute id = null;
            if (asset.AssetType.NameAttribute != null)
                name = asset.GetAttribute(asset.AssetType.NameAttribute);
            if (asset.AssetType.ShortNameAttribute != null)
                shortName =  asset.GetAttribute(asset.AssetType.ShortNameAttribute);
            if (asset.AssetType.IDAttribute != null)
                id = asset.GetAttribute(asset.AssetType.IDAttribute);
            // Name wins over short name, which wins over ID. An attribute defined on the type but
            // returned as null by the asset counts as missing, and the next one is tried.
            if (name != null)
                return new AssetFormatter().FormatString(name);
            if (shortName != null)
                return new AssetFormatter().FormatString(shortName);
            if (id != null)
                return new AssetFormatter().FormatString(id);
            return "Unknown";
        }
    }
}
