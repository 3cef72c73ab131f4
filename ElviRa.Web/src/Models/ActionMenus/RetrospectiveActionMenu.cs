/*
 * Lists the seven action item types for a retrospective menu: edit, conduct, inactivate,
 * reactivate, watch, unwatch and delete, with no separators.
 */
using System;
using System.Collections.Generic;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Models.ActionMenus
{
    public class RetrospectiveActionMenu : ActionMenu
    {
        private static readonly IEnumerable<Type> ActionItemTypes = new[]
            {
                typeof(RetrospectiveEditAction),
                typeof(RetrospectiveConductAction),
                typeof(RetrospectiveInactivateAction),
                typeof(RetrospectiveReactivateAction),
                typeof(RetrospectiveWatchAction),
                typeof(RetrospectiveUnwatchAction),
                typeof(RetrospectiveDeleteAction)
            };

        /// <summary>
        /// The base constructor receives the shared type list first; Inject then receives the
        /// retrospective data, which all seven listed actions take in their constructors.
        /// </summary>
        public RetrospectiveActionMenu(RetrospectiveActionMenuDto dto) : base(ActionItemTypes)
        {
            this.Inject(dto);
        }
    }
}
