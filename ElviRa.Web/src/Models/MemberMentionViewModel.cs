/*
 * A mention view model that also records whether the mentioned member is a collaborator.
 */
namespace ElviRa.Web.Models
{
    public class MemberMentionViewModel : MentionViewModel
    {
        public bool IsCollaborator { get; set; }
    }
}
