/*
 * Multi-action menu with move-to-project and delete actions. A rank submenu is added only when
 * rank options are given and RankingVisible is set, after the options are injected.
 */
using System;

namespace ElviRa.Web.Models.ActionMenus
{
    public class EpicTemplateListMultiActionMenu : MultiActionMenu
    {
        private static readonly Type[] ActionItemTypes = new[]
        {
            typeof(MoveToProjectMultiAction),
            typeof(DeleteMultiAction), 
        };
        public EpicTemplateListMultiActionMenu(RankSubmenu.Options rankOptions = null)
            : base(ActionItemTypes)
        {
            if (rankOptions != null && rankOptions.RankingVisible)
            {
                this.Inject(rankOptions);
                this.Add<RankSubmenu>();
            }
        }
    }
}
