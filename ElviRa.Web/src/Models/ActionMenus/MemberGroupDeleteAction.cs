/*
 * Delete entry for a member group. It is hidden when the group is already deleted. When shown, it
 * is enabled only if IsDeletable is true, so a group that cannot be deleted lists the entry but
 * disabled.
 */
namespace ElviRa.Web.Models.ActionMenus {
    public class MemberGroupDeleteAction : IActionItem {
        private readonly MemberGroupActionMenuDto _dto;

        public MemberGroupDeleteAction(MemberGroupActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return !_dto.IsDeleted; }
        }

        public bool Enabled {
            get { return _dto.IsDeletable; }
        }
        
        public string Href {
            get {
                return "popup:Widgets/Details/DeleteMemberGroupDetails";
            }
        }
        
        public string Tag {
            get { return "Link'Delete'MemberLabel"; }
        }
    }
}
