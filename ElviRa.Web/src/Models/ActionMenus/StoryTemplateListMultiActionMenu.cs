/*
 * Multi-select menu for story template lists offering only move-to-project and delete, plus the
 * rank submenu when options are given and RankingVisible is true.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using System;

    public class StoryTemplateListMultiActionMenu : MultiActionMenu {
        private static readonly Type[] ActionItemTypes = {typeof (MoveToProjectMultiAction), typeof(DeleteMultiAction)};
        public StoryTemplateListMultiActionMenu(RankSubmenu.Options rankOptions = null) : base(ActionItemTypes) {
            if (rankOptions != null && rankOptions.RankingVisible) {
                Inject(rankOptions);
                Add<RankSubmenu>();
            }
        }
    }
}
