/*
 * Builds the iteration action menu from six action item types. The constructor chooses the default
 * item by asset state before calling Inject.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.ActionMenus
{
    public class IterationActionMenu : ActionMenu
    {
        public IterationActionMenu(IterationActionMenuDto dto) : base(ActionItemTypes)
        {
            // Only an iteration whose state is exactly Closed defaults to reactivate; every other
            // state defaults to edit. Both default types derive from MutateableActionItem.
            if (dto.AssetState == AssetState.Closed)
                SetDefaultActionItem<IterationReactivateAction>();
            else
                SetDefaultActionItem<IterationEditAction>();
            Inject(dto);
        }

        private static readonly IEnumerable<Type> ActionItemTypes = new[]
        {
            typeof(IterationEditAction), typeof(IterationActivateAction), typeof(IterationReactivateAction),
            typeof(IterationInactivateAction), typeof(IterationFuturizeAction), typeof(IterationDeleteAction)
        };
    }
}
