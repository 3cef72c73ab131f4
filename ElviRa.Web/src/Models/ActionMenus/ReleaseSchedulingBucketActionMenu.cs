/*
 * Release scheduling bucket menu that reuses the project edit action and the project inactivate
 * and reactivate variants named AlwaysVisible. All of them are fed by a ProjectActionMenuDto.
 */
using System;
using System.Collections.Generic;
using ElviRa.Model;
using ElviRa.Web.Config;

namespace ElviRa.Web.Models.ActionMenus
{
    public class ReleaseSchedulingBucketActionMenu : ActionMenu
    {
        public ReleaseSchedulingBucketActionMenu(ProjectActionMenuDto dto) : base(ActionItemTypes) {
            Inject(dto);
        }

        private static readonly IEnumerable<Type> ActionItemTypes = new[] { typeof(ProjectEditAction), typeof(ProjectInactivateAlwaysVisibleAction), typeof(ProjectReactivateAlwaysVisibleAction) };
    }
}
