/*
 * A multi-select menu for tracking member lists: 9 types, with no assign or unassign items, plus
 * RankSubmenu when ranking is visible. The default entry is chosen from the required-at-close
 * toggle and the important-fields check, which is evaluated once during construction.
 */
using System;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;

namespace ElviRa.Web.Models.ActionMenus
{
    public class IterationTracking_MemberListMultiActionMenu : MultiActionMenu
    {
        private static readonly Type[] ActionItemTypes =
            new[] { 
                typeof (MoveToProjectMultiAction), typeof (MoveToIterationMultiAction), 
                typeof (MoveToTeamMultiAction), typeof (MoveToThemeMultiAction),
                typeof(QuickSignupMultiAction),
               typeof (QuickCloseMultiAction), typeof(InactivateMultiAction), typeof(ReactivateMultiAction),
                typeof(DeleteMultiAction)
                };
        
        public IterationTracking_MemberListMultiActionMenu(IDataRetriever dataRetriever, RankSubmenu.Options rankOptions = null)
            : base(ActionItemTypes)
        { 
            if (rankOptions != null && rankOptions.RankingVisible)
            {
                Inject(rankOptions);
                Add<RankSubmenu>();
            }

            SetDefaultActionItem<InactivateMultiAction>();

            var importantFieldsAreOptional = AllScopeContextConsiderImportantFieldsOptionalAtClose.Value(Global.ContextManager, dataRetriever);
            
            // With the toggle on and the check false, the default becomes MoveToProject. Any other
            // combination makes QuickClose the default.
            if (Locator.Resolve<FeatureToggles>().IsRequiredAtCloseEnabled && importantFieldsAreOptional == false)
            {
                SetDefaultActionItem<MoveToProjectMultiAction>();

            }
            else
            {
                SetDefaultActionItem<QuickCloseMultiAction>();
            }
        }
    }
}
