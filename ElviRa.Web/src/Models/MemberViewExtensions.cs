/*
 * Extension that turns a sequence of members into relationship view models, all relative to one
 * viewing member. It calls a private single-member overload for each element.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.Models
{
    public static class MemberViewExtensions
    {
        static MemberRelationshipViewModel ConstructModelWith(this Member member, string relativeToMemberOidToken, bool enableAvatars)
        {
            return new MemberRelationshipViewModel(relativeToMemberOidToken, member, enableAvatars);
        }

        public static IEnumerable<MemberRelationshipViewModel> ConstructModelWith(this IEnumerable<Member> references, string relativeToMemberOidToken, bool enableAvatars)
        {
            // The Select is lazy, so new models are created every time the result is enumerated.
            return references.Select(m => m.ConstructModelWith(relativeToMemberOidToken, enableAvatars));
        }
    }
}
