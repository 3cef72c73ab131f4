/*
 * A multi-select menu for defect template lists with two types, move to project and delete. A
 * third entry, RankSubmenu, is added when ranking is visible. With no default set,
 * MoveToProjectMultiAction is the fallback.
 */
using System;

namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectTemplateListMultiActionMenu : MultiActionMenu
    {
        private static readonly Type[] ActionItemTypes =
           new[] { typeof(MoveToProjectMultiAction), typeof(DeleteMultiAction)};

        public DefectTemplateListMultiActionMenu(RankSubmenu.Options rankOptions = null)
            : base(ActionItemTypes)
        { 
            if (rankOptions != null && rankOptions.RankingVisible)
            {
                // Registered first so that RankSubmenu can be built with these options.
                Inject(rankOptions);
                Add<RankSubmenu>();
            }
        }
    }
}
