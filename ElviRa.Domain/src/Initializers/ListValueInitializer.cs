/*
 * Chooses a color for a new list value and, when it is created from a Team, assigns that team. The
 * existing ColorName values of the same asset type are counted together with the palette, and one
 * of the least used colors is chosen at random.
 */
using System.Linq;
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using static ElviRa.Services;
using ElviRa.Utility;

namespace ElviRa.Domain.Initializers
{
    public class ListValueInitializer : IAssetInitializer
    {
        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
        {
            var query = new Query2(asset.AssetType);
            query.Select("ColorName");
            var result = svc.Retrieve(query);
            var usedColorNames =
                result.Assets.Select(a => a.GetAttributeValue("ColorName").ToString())
                    .ToList();

            // Adding the palette once means a palette color that nobody uses counts 1, while used
            // palette colors count more. Example: used Red, Red, Blue with palette Red, Blue,
            // Green gives counts 3, 2 and 1, so Green is the only least used color.
            var colorsGrouped =
                usedColorNames.Concat(new ListTypeColorPalette().AllColorNames())
                    .GroupBy(n => n)
                    .Select(group => new
                    {
                        ColorName = group.Key,
                        Count = group.Count()
                    });
            var leastUsedColorNames = colorsGrouped.ToList().Where(c => c.Count == colorsGrouped.Min(cg => cg.Count))
                .Select(c => c.ColorName).ToList();
            asset.SetAttributeValue("ColorName", leastUsedColorNames[V1Random.Next(0, leastUsedColorNames.Count - 1)]);

            // Non-Team contexts, including null ones, leave Team unset.
            if (context != null && !context.IsNull && context.AssetType.Is(meta.GetAssetType("Team")))
            {
                asset.SetAttributeValue("Team", context);
            }
            return true;
        }

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
        {
            return false;
        }

    }
}
