/*
 * Builds the delete-publications dialog model from an asset list context. Only the list's token is
 * kept, together with a fixed localizable instruction key and a fixed profile path for the item
 * list.
 */
using System.Web.Mvc;
using ElviRa.Localization;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    [HandleError]
    public class AdminPublishedModelBuilder
    {
        public DeletePublishedViewModel Delete(OidCollection assetListContext)
        {
            return new DeletePublishedViewModel
            {
                AssetListContextToken = assetListContext.Token,
                Instructions = V1LocalizableString.Create("Title'Selected Items"),
                ItemsProfilePath = "//Widgets/Popups/DeletePublications/Items",
            };
        }
    }
}
