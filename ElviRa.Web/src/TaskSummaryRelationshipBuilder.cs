/*
 * Builds the Links and Attachments relation entries for a task summary from a counts row loaded
 * through IDatabase. Each entry's visibility comes from the matching Task attribute's visibility
 * in the task's scope, and its count comes from the same row.
 */
using System.Linq;
using System.Threading.Tasks;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web
{
    public class TaskSummaryRelationshipBuilder
    {
        private readonly IDatabase _database;

        public TaskSummaryRelationshipBuilder(IDatabase database)
        {
            _database = database;
        }

        public TaskRelationsViewModel Create(string oidToken)
        {
            // Counts are loaded even for deleted tasks, and the row's Scope sets the ambit used
            // for both visibility checks.
            var counts = TaskRelationCounts(oidToken);
            var ambit = new ScopeAmbit(counts.Scope);
            return new TaskRelationsViewModel
                       {
                           Links = new RelationViewModel
                                       {
                                           Name = "Links",
                                           Label = "Title'Links",
                                           GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                                           IsVisible = Helper.ToAttributeDefinition("Task.Links").IsVisible(ambit),
                                           Count = counts.LinksCount,
                                           ShowAlways = true
                                       },
                           Attachments = new RelationViewModel
                                             {
                                                 Name = "Attachments",
                                                 Label = "Title'Attachments",
                                                 GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                                                 IsVisible = Helper.ToAttributeDefinition("Task.Attachments").IsVisible(ambit),
                                                 Count = counts.AttachmentsCount,
                                                 ShowAlways = true
                                             }
                       };
        }

        /// <summary>
        /// Task model to get counts from database
        /// </summary>
        public TaskCounts TaskRelationCounts(string oidToken)
        {
            return _database.FindByIdIncludingDeleted<TaskCounts>(oidToken, null);
        }       
    }
}
