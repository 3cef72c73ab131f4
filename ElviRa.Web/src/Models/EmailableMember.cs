/*
 * Maps a Member asset's Email attribute onto a DTO, naming the attribute through the private
 * EmailToken constant.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {

    [AssetType("Member")]
    public class EmailableMember : DTO {
        private const string EmailToken = "Email";

        [AttributeDefinition(EmailToken)]
        public string Email { get; set; }

    }
}
