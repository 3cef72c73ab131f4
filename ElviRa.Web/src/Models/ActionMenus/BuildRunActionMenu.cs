/*
 * Menu for a build run with a single edit entry, built from the injected BuildRunActionMenuDto.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus
{
    public class BuildRunActionMenu : ActionMenu
    {
        public BuildRunActionMenu(BuildRunActionMenuDto dto) : base(ActionItemTypes) {
            Inject(dto);
        }

        private static readonly IEnumerable<Type> ActionItemTypes = new[] { typeof(BuildRunEditAction) };
    }
}
