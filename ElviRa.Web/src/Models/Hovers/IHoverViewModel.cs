/*
 * Hover card data: a settable asset name and token, plus icon markup as a string.
 */
using System.Web;

namespace ElviRa.Web.Models.Hovers
{
    public interface IHoverViewModel
    {
        string AssetName { get; set; }
        string OidToken { get; set; }
        string GetIconMarkup();
    }
}
