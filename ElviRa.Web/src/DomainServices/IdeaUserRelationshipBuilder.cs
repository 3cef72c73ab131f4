/*
 * Builds the relations view model for an idea user: a single visible Ideas relation that points to
 * a grid gadget path, with Count fixed at zero.
 */
using ElviRa.Web.Models.Details;

namespace ElviRa.Web.DomainServices
{
    public class IdeaUserRelationshipBuilder
    {
        public IdeaUserRelationsViewModel Create(string oidToken)
        {
            return new IdeaUserRelationsViewModel
            {
                IdeasCreated = new RelationViewModel
                {
                    Name = "Ideas",
                    Label = "Ideas Submitted",
                    GridProfilePath = "/Gadgets/Ideas/IdeaUserIdeas/Gadget",
                    IsVisible = true,
                    Count = 0
                }
            };
        }
    }
}
