/*
 * Entry that opens the assign-members popup. It is hidden once the group's IsDeleted flag is set
 * and is otherwise always enabled. Its fixed popup path carries no group identifier.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class MemberGroupAssignAction : IActionItem {
        private readonly MemberGroupActionMenuDto _dto;

        public MemberGroupAssignAction(MemberGroupActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return !_dto.IsDeleted; }
        }

        public bool Enabled {
            get { return true; }
        }
        
        public string Href {
            get {
                return "popup:Gadgets/Admin/Members/MemberGroups/Controls/AssignMemberContainer";
            }
        }

        public string Tag {
            get { return "Link'Assign Members"; }
        }
    }
}
