/*
 * Carries an expression that has not been saved yet. The attributed properties map to stored
 * Expression attributes. The mention lists, collaborator emails, invited members and uploaded
 * images are not mapped attributes and travel alongside for the code that saves it.
 */
using System.Collections.Generic;
using System.Web;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    [AssetType("Expression")]
    public class CandidateExpression : DTO
    {
        [AttributeDefinition("Content")]
        public string Content { get; set; }

        /// <summary>
        /// No name is given here, so this maps to the attribute of the same name.
        /// </summary>
        [AttributeDefinition]
        public string Room { get; set; }

        [AttributeDefinition] 
        public string ExpressionSpace { get; set; }

        public IList<string> BaseAssetMentions { get; set; }
        public IList<string> MemberMentions { get; set; }
        public IList<string> CollaboratorEmail { get; set; }

        public string BelongsToID { get; set; }

        public IEnumerable<InvitedMember> MembersCreatedDuringExpression { get; set; }

        public HttpPostedFileBase[] Images { get; set; }
    }
}
