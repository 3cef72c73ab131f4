/*
 * Flattens a status asset into its momentless token and its asset type, name and description, each
 * read by attribute name and converted with ToString.
 */
namespace ElviRa.Web.Models.Team
{
    public class StatusViewModel
    {
        public StatusViewModel(Asset statusAsset)
        {
            id = statusAsset.Oid.Momentless.Token;
            assetType = statusAsset.GetAttributeValue("AssetType").ToString();
            name = statusAsset.GetAttributeValue("Name").ToString();
            description = statusAsset.GetAttributeValue("Description").ToString();
        }

        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string assetType { get; set; }
    }
}
