/*
 * Multi-select menu for the close-iteration remaining list: ten bulk actions, an optional rank
 * submenu, and a default item chosen from a feature toggle and a close-time context setting.
 */
namespace ElviRa.Web.Models.ActionMenus {
    using System;
    using ElviRa.Web.Config;

    public class Remaining_CloseIteration_RemainingListMultiActionMenu : MultiActionMenu {
        private static readonly Type[] ActionItemTypes =
            {
                typeof(QuickCloseMultiAction), typeof(InactivateMultiAction), typeof(MoveToProjectMultiAction), typeof(MoveToIterationMultiAction), typeof(MoveToTeamMultiAction),
                typeof(MoveToThemeMultiAction), typeof(AssignToOwners), typeof(UnassignOwners), typeof(GenerateRegressionTestMultiAction), typeof(DeleteMultiAction)
            };

        public Remaining_CloseIteration_RemainingListMultiActionMenu(IDataRetriever dataRetriever,RankSubmenu.Options rankOptions = null) : base(ActionItemTypes) {
            if (rankOptions != null && rankOptions.RankingVisible) {
                Inject(rankOptions);
                Add<RankSubmenu>();
            }

            // Computed for the current context through the data retriever before the toggle check,
            // so it is evaluated even when the toggle is off.
            var fullyPopulatedAtClose = AllScopeContextConsiderImportantFieldsOptionalAtClose.Value(Global.ContextManager, dataRetriever);

            // Toggle on with the value false selects MoveToIteration; toggle off, or the value
            // true, selects QuickClose.
            if (ServiceLocator.Locator.Resolve<FeatureToggles>().IsRequiredAtCloseEnabled && !fullyPopulatedAtClose) {
                SetDefaultActionItem<MoveToIterationMultiAction>();
            }
            else {
                SetDefaultActionItem<QuickCloseMultiAction>();
            }
        }
    }
}
