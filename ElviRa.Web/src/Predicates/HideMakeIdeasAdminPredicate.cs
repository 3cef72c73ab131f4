/*
 * Decides whether the make-Ideas-admin action is hidden for a member asset. It declares the
 * Member.IdeasUserCache.IdeasRole attribute as needed and reads that attribute from the asset. The
 * action is hidden when Ideas is off, when the current member cannot manage members, or when the
 * asset already has the Ideas Administrator role.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Util;

namespace ElviRa.Web.Predicates
{
    public class HideMakeIdeasAdminPredicate : Predicate
    {
        private readonly IIdeasService _ideasService;
        private readonly ICurrentMemberPrivileges _memberPrivileges;

        public HideMakeIdeasAdminPredicate(IIdeasService ideasService, ICurrentMemberPrivileges memberPrivileges)
        {
            _ideasService = ideasService;
            _memberPrivileges = memberPrivileges;
        }

        public override AttributeSelection NeededAttributes
        {
            get { return new AttributeSelection {Meta.GetAttributeDefinition("Member.IdeasUserCache.IdeasRole")}; }
        }
        
        public override bool Evaluate(PredicateArguments args)
        {
            var asset = args.Asset;
            var role = asset.GetAttribute(IdeasRole).Value;
            
            // Example: with Ideas on and member management allowed, a role of "Ideas
            // Administrator" gives true (hidden). Any other role, including null, gives false.
            return !_ideasService.IsEnabled || !_memberPrivileges.CanManageMembers || ("Ideas Administrator".Equals(role));
        }

        /// <summary>
        /// NeededAttributes builds a new selection on each access, so this getter rebuilds it every
        /// time it is read.
        /// </summary>
        private IAttributeDefinition IdeasRole { get { return NeededAttributes[0]; } }
    }
}
