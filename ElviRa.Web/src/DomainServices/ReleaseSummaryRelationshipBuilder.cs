/*
 * Builds the relation panel of a release summary: four relations (epics, stories, defects,
 * attachments), each with a label key, a grid profile path, a visibility flag and a count. All
 * counts come from one database lookup. Visibility is checked in the global ambit against each
 * relation's attribute definition.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;
namespace ElviRa.Web.DomainServices {
    public class ReleaseSummaryRelationshipBuilder {
        private readonly IDatabase _database;

        public ReleaseSummaryRelationshipBuilder(IDatabase database) {
            _database = database;
        }

        public ReleaseRelationsViewModel Create(string oidToken) {
            // This single lookup supplies all four counts.
            var counts = ReleaseRelationCounts(oidToken);
            var ambit = Ambit.Global;
            // Each IsVisible is the visibility of the Release attribute that holds that relation,
            // such as Release.Epics, and all four checks share Ambit.Global.
            var viewModel = new ReleaseRelationsViewModel {

                Epics = new RelationViewModel {
                    Name = "Epics",
                    Label = "Title'Epics",
                    GridProfilePath = "/Widgets/MVRs/ReleaseMVR/Epics",
                    IsVisible = Helper.ToAttributeDefinition("Release.Epics").IsVisible(ambit),
                    Count = counts.EpicsCount
                },
                Stories = new RelationViewModel {
                    Name = "Stories",
                    Label = "AttributeDefinition'PrimaryWorkitems:Story'Release",
                    GridProfilePath = "/Widgets/MVRs/ReleaseMVR/ReleasePrimaryWorkitemsStory",
                    IsVisible = Helper.ToAttributeDefinition("Release.PrimaryWorkitems:Story").IsVisible(ambit),
                    Count = counts.StoriesCount
                },
                Defects = new RelationViewModel {
                    Name = "Defects",
                    Label = "AttributeDefinition'PrimaryWorkitems:Defect'Release",
                    GridProfilePath = "/Widgets/MVRs/ReleaseMVR/ReleasePrimaryWorkitemsDefect",
                    IsVisible = Helper.ToAttributeDefinition("Release.PrimaryWorkitems:Defect").IsVisible(ambit),
                    Count = counts.DefectsCount
                },
                Attachments = new RelationViewModel {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Release.Attachments").IsVisible(ambit),
                    Count = counts.AttachmentsCount,
                    ShowAlways = true
                }
            };

            return viewModel;
        }
        public ReleaseCounts ReleaseRelationCounts(string oidToken) {
            // Including deleted records lets the summary still show counts for a release that has
            // been deleted.
            return _database.FindByIdIncludingDeleted<ReleaseCounts>(oidToken);
        }
    }
}
