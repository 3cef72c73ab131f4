/*
 * Per-row menu for a member group with assign and delete entries. The DTO is injected, and both
 * entries take that DTO type in their constructors.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus {
    public class MemberGroupActionMenu : ActionMenu {
        private static readonly IEnumerable<System.Type> ActionItemTypes = new[] {
            typeof (MemberGroupAssignAction),
            typeof (MemberGroupDeleteAction),
        };

        public MemberGroupActionMenu(MemberGroupActionMenuDto dto) : base(ActionItemTypes) {
            Inject(dto);
        }
    }
}
