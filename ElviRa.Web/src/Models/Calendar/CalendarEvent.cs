/*
 * Calendar event model whose properties are mapped to asset attributes through AttributeDefinition
 * and serialized to JSON for a calendar client. Some getters derive JSON fields instead of storing
 * them: a CSS class pair from the category color, an avatar link that depends on whether the
 * member avatar attribute is globally visible, and a hover path from the author oid. Properties
 * marked JsonIgnore exist only to feed those derived fields, so they must still be loaded even
 * though they are not serialized.
 */
using System;
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.Web.Controllers;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.Calendar {
    [AssetType("CalendarEvent")]
    public class CalendarEvent : SmartViewModel {
        [Oid, JsonProperty("oidToken")]
        public string OidToken { get; set; }

        [AttributeDefinition(AttributeNames.Title), JsonProperty("title")]
        public string Title { get; set; }

        [AttributeDefinition(AttributeNames.StartDate), JsonProperty("start")]
        public DateTime StartDate { get; set; }

        [AttributeDefinition(AttributeNames.EndDate), JsonProperty("end")]
        public DateTime EndDate { get; set; }

        [AttributeDefinition(AttributeNames.Room), JsonProperty("room")]
        public string Room { get; set; }

        [JsonProperty("isVisibleToMyOtherRooms")]
        public bool IsVisibleToMyOtherRooms {
            get {
                // An event whose room holds the null oid's token, meaning it has no room, reports
                // true; any assigned room gives false.
                return Room == Oid.Null.Token;
            }
        }

        [AttributeDefinition(AttributeNames.Category), JsonProperty("category")]
        public string Category { get; set; }

        [AttributeDefinition("Category.ColorName"), JsonIgnore]
        public string CategoryColor { get; set; }

        [AttributeDefinition(AttributeNames.Author), JsonIgnore]
        public Oid Author { get; set; }

        [AttributeDefinition("Author.Name"), JsonProperty("name")]
        public string AuthorName { get; set; }

        [JsonProperty("className")]
        public string[] EventClassName {
            get {
                // Example: CategoryColor "blue" gives ["color-blue", "bg"]; a null or empty color
                // falls back to "color-tumbleweed".
                return new[] { "color-" + (string.IsNullOrEmpty(CategoryColor) ? "tumbleweed" : CategoryColor), "bg" };
            }
        }

        [AttributeDefinition("Author.Avatar"), JsonIgnore]
        public string AuthorAvatarOid { get; set; }

        [JsonProperty("avatarHref")]
        public string AuthorAvatarHref {
            get {
                //For Privacy, if Member Avatar is not visible, provide a default avatar.
                return UrlHelper.Avatar(Helper.ToAttributeDefinition("Member.Avatar").IsVisible(Ambit.Global) ? AuthorAvatarOid : null);
            }
        }

        [JsonProperty("memberHoverHref")]
        public string MemberHoverHref {
            get {
                // Built from the Author oid rather than AuthorName, so the Author attribute must
                // be populated for this link to resolve.
                return Resolver.HoverPath(Author);
            }
        }

        [AttributeDefinition(AttributeNames.IsReadOnly), JsonProperty("isReadOnly")]
        public bool IsReadOnly { get; set; }
    }
}
