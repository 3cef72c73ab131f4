/*
 * Represents a community as JSON with a name, a purpose and a follow flag, and two values computed
 * on each read: the token under oidToken and a conversations link built from it.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.CommunityOfPractice {
    [AssetType("Community")]
    public class Community : Label {
        [AttributeDefinition("Name")]
        [JsonProperty("name")]
        public string Name { get; set; }

        [AttributeDefinition("Description")]
        [JsonProperty("purpose")]
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string Purpose { get; set; }

        [JsonProperty("oidToken")]
        public string Oid { get { return OidToken; } }

        [AttributeDefinition("Followers.IsSelf.@Or")]
        [JsonProperty("isFollowed")]
        public bool IsFollowed { get; set; }

        [JsonProperty("href")]
        public string Href { get { return Locator.Resolve<IUrlResolver>().Conversations(new { oid = OidToken }); } }
    }
}
