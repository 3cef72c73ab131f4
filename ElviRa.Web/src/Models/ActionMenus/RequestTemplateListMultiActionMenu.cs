/*
 * Multi-action menu with request move-to-project and delete actions. A rank submenu is added only
 * when rank options are supplied with RankingVisible set, after injecting the options.
 */
using System;

namespace ElviRa.Web.Models.ActionMenus
{
    public class RequestTemplateListMultiActionMenu : MultiActionMenu
    {
        private static readonly Type[] ActionItemTypes = new[]
        {
            typeof(RequestMoveToProjectMultiAction),
            typeof(RequestDeleteMultiAction),
        };
        public RequestTemplateListMultiActionMenu(RankSubmenu.Options rankOptions = null)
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
