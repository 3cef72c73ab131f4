/*
 * Action menu for a Release with edit, reactivate, inactivate and delete actions, plus the DTO
 * those actions read after Inject. The DTO maps asset state and the read-only, deletable and
 * inactivate/reactivate check flags. Reactivate is visible from Closed onward and inactivate
 * before Closed, so for any state exactly one of the two is shown.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    public class ReleaseActionMenu : ActionMenu
    {
        private static readonly IEnumerable<System.Type> ActionItemTypes = new[]
        {
            typeof(ReleaseEditAction),
            typeof(ReleaseReactivateAction),
            typeof(ReleaseInactivateAction),
            typeof(ReleaseDeleteAction),
        };

        public ReleaseActionMenu(ReleaseActionMenuDto dto)
            : base(ActionItemTypes)
        {
            Inject(dto);
        }
    }

    [AssetType("Release")]
    public class ReleaseActionMenuDto
    {
        [Oid] public string OidToken { get; set; }
        [AttributeDefinition("AssetState")] public AssetState AssetState { get; set; }
        [AttributeDefinition("IsReadOnly")] public bool IsReadOnly { get; set; }
        [AttributeDefinition("CheckReactivate")] public bool CheckReactivate { get; set; }
        [AttributeDefinition("IsDeletable")] public bool IsDeletable { get; set; }
        [AttributeDefinition("CheckInactivate")] public bool CheckInactivate { get; set; }
    }
}
