/*
 * An empty DTO bound to the Epic asset type.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Framework;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Visualization.Dependencies
{
    [AssetType("Epic")]
    public class Epic : DTO
    {
    }
}
