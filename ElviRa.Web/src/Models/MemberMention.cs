/*
 * Mention of a member, adding avatar and collaborator flags. Its icon markup is the avatar URL
 * from a URL helper, resolved from the locator on each read.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controllers;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Models
{
    [AssetType("Member")]
    public class MemberMention : Mention
    {
        [AttributeDefinition("Avatar")]
        public string AvatarOid { get; set; }

        [AttributeDefinition("IsCollaborator")]
        public bool IsCollaborator { get; set; }

        public string AssetIconMarkup
        {
            get
            {
                IUrlHelper urlHelper = Locator.Resolve<IUrlHelper>();
                return urlHelper.Avatar(AvatarOid);
            }
        }
    }
}
