/*
 * Defines the single-selection action items for a program: Edit, Delete and Assign Projects. Each
 * takes a ProgramActionMenuDto in its constructor and reads it on demand. All three are always
 * visible and differ only in which DTO flag enables them, the popup path in Href and the label key
 * in Tag.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus {

    #region single selection (no multiselect)

    /// <summary>
    /// Edit is always shown but disabled for read-only programs. The popup edits the ScopeLabel
    /// asset behind the program.
    /// </summary>
    public class ProgramEditAction : IActionItem {
        /// <summary>
        /// The DTO is held by reference and read on every Enabled get, so later changes to it show
        /// up in the result.
        /// </summary>
        private readonly ProgramActionMenuDto _dto;

        public ProgramEditAction(ProgramActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            get { return !_dto.IsReadOnly; }
        }

        public string Href {
            get { return "popup:Gadgets/Admin/Projects/Programs/Controls/EditScopeLabel"; }
        }

        public string Tag {
            get { return "Link'Edit"; }
        }
    }

    /// <summary>
    /// Delete depends only on IsDeletable.
    /// </summary>
    public class ProgramDeleteAction : IActionItem {
        private readonly ProgramActionMenuDto _dto;

        public ProgramDeleteAction(ProgramActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // IsReadOnly is not checked here, so a read-only program that is deletable still gets
            // an enabled Delete.
            get { return _dto.IsDeletable; }
        }

        public string Href {
            get { return "popup:Widgets/Details/DeleteScopeLabelDetails"; }
        }

        public string Tag {
            get { return "Link'Delete"; }
        }
    }

    /// <summary>
    /// Opens the scope-assignment popup. It uses the same read-only gate as Edit.
    /// </summary>
    public class ProgramManageProjectsAction : IActionItem {
        private readonly ProgramActionMenuDto _dto;

        public ProgramManageProjectsAction(ProgramActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible {
            get { return true; }
        }

        public bool Enabled {
            // Same rule as Edit: IsReadOnly true gives false, and false gives true.
            get { return !_dto.IsReadOnly; }
        }

        public string Href {
            get { return "popup:Gadgets/Admin/Projects/Programs/Controls/AssignScopeContainer"; }
        }

        public string Tag {
            get { return "Link'Assign Projects"; }
        }
    }

    #endregion
}
