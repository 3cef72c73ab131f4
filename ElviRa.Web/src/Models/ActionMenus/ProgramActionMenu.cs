/*
 * Action menu for a ScopeLabel asset offering edit, manage-projects and delete entries, fed by a
 * DTO that holds its read-only and deletable flags.
 */
using System;
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ActionMenus {

    public class ProgramActionMenu : ActionMenu {
        private static readonly IEnumerable<Type> ActionItemTypes = new[] {
            typeof(ProgramEditAction),
            typeof(ProgramManageProjectsAction),
            typeof(ProgramDeleteAction)
        };

        public ProgramActionMenu(ProgramActionMenuDto dto) : base(ActionItemTypes) {
            // The DTO is handed over through Inject after the base constructor has already
            // received the item types.
            this.Inject(dto);
        }
    }

    [AssetType("ScopeLabel")]
    public class ProgramActionMenuDto {
        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }
    }
}
