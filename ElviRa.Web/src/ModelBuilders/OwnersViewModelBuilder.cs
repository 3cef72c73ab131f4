/*
 * Maps each room member to an owner view model, copying its oid token, nickname, avatar token and
 * closed and deleted flags.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Room;


namespace ElviRa.Web.ModelBuilders {
    public class OwnersViewModelBuilder : IBuildAViewModel<IEnumerable<RoomOwnerViewModel>> {

        private readonly IEnumerable<RoomMember> _input;

        public OwnersViewModelBuilder(IEnumerable<RoomMember> input) {
            _input = input;
        }

        public IEnumerable<RoomOwnerViewModel> Build() {
            // Select is deferred, so the copy runs when the caller enumerates the result, not when
            // Build returns, and it runs again on each enumeration.
            return _input.Select(m => new RoomOwnerViewModel {
                OidToken = m.OidToken,
                Nickname = m.Nickname,
                AvatarImageOidToken = m.Avatar.Token,
                IsClosed = m.IsClosed,
                IsDeleted = m.IsDeleted
            });
        }
    }
}
