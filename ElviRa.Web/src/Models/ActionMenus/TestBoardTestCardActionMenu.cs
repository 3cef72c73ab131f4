/*
 * Lists the test actions for a card on the test board and passes them, together with the test's
 * menu data, to the ActionMenu base.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Models.ActionMenus
{
    public class TestBoardTestCardActionMenu : ActionMenu
    {
        /// <summary>
        /// Has the same shape as the task card list, with three Separator entries and four runs,
        /// plus a generate-regression-test item placed before quick close.
        /// </summary>
        private static readonly IEnumerable<Type> ActionItemTypes = new[]
            {
                typeof(TestEditAction),
                typeof(Separator),

                typeof(TestAssignAction),

                typeof(TestTrackAction),
                typeof(TestQuickSignupAction),

                typeof(TestGenerateRegressionTestAction),

                typeof(TestQuickCloseAction),
                typeof(TestConvertToStoryAction),
                typeof(TestConvertToDefectAction),
                typeof(TestInactivateAction),
                typeof(TestReactivateAction),
                typeof(Separator),

                typeof(TestWatchAction),
                typeof(TestUnwatchAction),

                typeof(TestMoveCardToTopAction),
                typeof(Separator),

                typeof(TestDeleteAction)
            };

        public TestBoardTestCardActionMenu(TestActionMenuDto dto) : base(ActionItemTypes)
        {
            this.Inject(dto);
        }
    }
}
