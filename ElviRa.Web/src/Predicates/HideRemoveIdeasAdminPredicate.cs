/*
 * Decides whether the remove-Ideas-admin action is hidden for a member asset. It reads the asset's
 * Member.IdeasUserCache.IdeasRole attribute. The action is hidden when Ideas is off, when the
 * current member cannot manage members, or when the asset is not an Ideas Administrator.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Util;

namespace ElviRa.Web.Predicates
{
    public class HideRemoveIdeasAdminPredicate : Predicate
    {
        private readonly IIdeasService _ideasService;
        private readonly ICurrentMemberPrivileges _memberPrivileges;

        public HideRemoveIdeasAdminPredicate(IIdeasService ideasService, ICurrentMemberPrivileges memberPrivileges)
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
            // Administrator" gives false (shown). Any other value, including null, gives true.
            return !_ideasService.IsEnabled || !_memberPrivileges.CanManageMembers || ("Ideas Administrator".Equals(role) == false);
        }

        private IAttributeDefinition IdeasRole { get { return NeededAttributes[0]; } }
    }
}
