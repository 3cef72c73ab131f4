/*
 * A multi-select menu for detail tracking lists: 11 types plus an optional RankSubmenu. Its
 * default entry depends on the required-at-close feature toggle and on the same important-fields
 * check that QuickCloseMultiAction.Enabled uses. The check runs once, when the menu is
 * constructed.
 */
using System;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;

namespace ElviRa.Web.Models.ActionMenus
{
    public class IterationTracking_DetailTrackingListMultiActionMenu : MultiActionMenu
    {
        private static readonly Type[] ActionItemTypes =
            new[] { 
                typeof (MoveToProjectMultiAction), typeof (MoveToIterationMultiAction), 
                typeof (MoveToTeamMultiAction), typeof (MoveToThemeMultiAction),
                typeof(QuickSignupMultiAction),
                typeof (AssignToOwners), typeof (UnassignOwners),
                typeof (QuickCloseMultiAction), typeof(InactivateMultiAction), typeof(ReactivateMultiAction),
                typeof(DeleteMultiAction)
          };
        
        public IterationTracking_DetailTrackingListMultiActionMenu(IDataRetriever dataRetriever, RankSubmenu.Options rankOptions = null)
            : base(ActionItemTypes)
        { 
            if (rankOptions != null && rankOptions.RankingVisible)
            {
                Inject(rankOptions);
                Add<RankSubmenu>();
            }
            
            // Uses the global context manager, not an injected one.
            var importantFieldsAreOptional = AllScopeContextConsiderImportantFieldsOptionalAtClose.Value(Global.ContextManager, dataRetriever);

            // MoveToIteration becomes the default only when the toggle is on and the check returns
            // false. In each of the other three combinations QuickClose is the default.
            if (Locator.Resolve<FeatureToggles>().IsRequiredAtCloseEnabled && importantFieldsAreOptional == false)
            {
                SetDefaultActionItem<MoveToIterationMultiAction>();

            }
            else
            {
                SetDefaultActionItem<QuickCloseMultiAction>();
            }
        }
    }
}
