/*
 * Multiselect menu for publications. Its only action, delete, is also set as the default item.
 */
using System;

namespace ElviRa.Web.Models.ActionMenus
{
    public class PublicationMultiActionMenu : MultiActionMenu
    {
        public PublicationMultiActionMenu() : base(ActionItemTypes, null) {
            SetDefaultActionItem<PublicationDeleteMultiAction>();
        }

        private static readonly Type[] ActionItemTypes = new[] { typeof(PublicationDeleteMultiAction) };
    }
}
