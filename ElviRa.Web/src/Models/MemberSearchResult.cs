/*
 * Member search result that adds the Avatar attribute, held as a string, to the base asset search
 * result fields.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Services;

namespace ElviRa.Web.Models {

    [AssetType("Member")]
    public class MemberSearchResult : BaseAssetSearchResult {
        [AttributeDefinition("Avatar")]
        public string Avatar { get; set; }

    }
}
