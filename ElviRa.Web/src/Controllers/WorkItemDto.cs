/*
 * Maps a work item for the drag-and-drop scope move, exposing epic and primary work item type
 * checks and a writable Scope.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    [AssetType("Workitem")]
    public class WorkItemDto : DTO
    {
        public bool IsPrimaryWorkItem
        {
            get
            {
                return GetAssetType().Is("PrimaryWorkitem".ToAssetType());
            }
        }

        public bool IsEpic {
            get
            {
                return GetAssetType().Is("Epic".ToAssetType());
            }
        }

        [AttributeDefinition("Scope", IsWriteable = true)]
        public string Scope { get; set; }

        /// <summary>
        /// Only sets Scope; the change is stored when Save is called.
        /// </summary>
        public void AssignToProject(string oidToken) {
            Scope = oidToken;
        }
    }
}
