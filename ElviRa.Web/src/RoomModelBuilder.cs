/*
 * Maps room members to owner view models, copying the token, nickname, avatar token and the closed
 * and deleted flags.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Room;

namespace ElviRa.Web
{
    public class RoomModelBuilder
    {
        public IEnumerable<RoomOwnerViewModel> Owners(IEnumerable<RoomMember> members)
        {
            // The query is deferred: members is read, and each Avatar dereferenced, only when the
            // result is enumerated.
            return 
                from m in members
                select new RoomOwnerViewModel
                               {
                                   OidToken = m.OidToken,
                                   Nickname = m.Nickname,
                                   AvatarImageOidToken = m.Avatar.Token,
                                   IsClosed = m.IsClosed,
                                   IsDeleted = m.IsDeleted
                               };            
        }
    }
}
