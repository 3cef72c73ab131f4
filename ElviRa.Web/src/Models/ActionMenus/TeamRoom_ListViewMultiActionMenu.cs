/*
 * Multi-select menu for a team room list view. It has twelve action entries covering moves,
 * sign-up, close, owners, regression tests and state changes, plus an optional rank submenu. Its
 * default action depends on configuration rather than being fixed.
 */
using System;
using ElviRa.Web.Gadgets.Processors;

namespace ElviRa.Web.Models.ActionMenus {
    public class TeamRoom_ListViewMultiActionMenu : MultiActionMenu {
        private static readonly Type[] ActionItemTypes = new[] {
            typeof (MoveToProjectMultiAction),
            typeof (MoveToIterationMultiAction),
            typeof (MoveToTeamMultiAction),
            typeof (MoveToThemeMultiAction),
            typeof (QuickSignupMultiAction),
            typeof (QuickCloseMultiAction),
            typeof (AssignToOwners),
            typeof (UnassignOwners),
            typeof (GenerateRegressionTestMultiAction),
            typeof (InactivateMultiAction),
            typeof (ReactivateMultiAction),
            typeof (DeleteMultiAction)
        };

        public TeamRoom_ListViewMultiActionMenu(IDataRetriever dataRetriever, RankSubmenu.Options rankOptions = null) 
            : base(ActionItemTypes) {

            // The rank submenu is added only when options are passed and RankingVisible is true.
            if (rankOptions != null && rankOptions.RankingVisible) {
                Inject(rankOptions);
                Add<RankSubmenu>();
            }

            // The toggle and a setting evaluated across all context scopes choose the default.
            // When IsRequiredAtCloseEnabled is true and important fields are not optional at
            // close, moving to a project becomes the default. In every other case, such as the
            // toggle being off, quick close is the default.
            var considerImportantFieldsOptionalAtClose = AllScopeContextConsiderImportantFieldsOptionalAtClose.Value(
                Global.ContextManager, dataRetriever);
            if (ServiceLocator.Locator.Resolve<Config.FeatureToggles>().IsRequiredAtCloseEnabled  &&  
                !considerImportantFieldsOptionalAtClose) {
                SetDefaultActionItem<MoveToProjectMultiAction>();
            } else {
                SetDefaultActionItem<QuickCloseMultiAction>();
            }
        }
    }
}
