/*
 * Turns a strategic theme's oid token into a view model with three relation tabs: Epics, Links and
 * Attachments. One database read supplies the item counts for all three tabs. Each tab also gets a
 * localization label, a grid profile path and an IsVisible flag from the visibility check on an
 * attribute definition.
 */
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices {
    /// <summary>
    /// Builds the relation tabs of a strategic theme's summary, with visibility checked for the
    /// global viewer.
    /// </summary>
    public class StrategicThemeSummaryRelationshipBuilder {
        private readonly IDatabase _database;

        public StrategicThemeSummaryRelationshipBuilder(IDatabase database) {
            _database = database;
        }

        /// <summary>
        /// Only Links and Attachments set ShowAlways. Epics leaves it at its default.
        /// </summary>
        public StrategicThemeRelationsViewModel Create(string oidToken) {
            // The counts are read once here, and all three tabs take their Count from this one
            // object.
            var counts = RelationCounts(oidToken);
            // All three IsVisible checks use this single viewer, so the result does not depend on
            // who makes the request.
            var viewer = Ambit.Global;
            return new StrategicThemeRelationsViewModel() {
                Epics = new RelationViewModel() {
                    Name = "Epics",
                    Label = "Title'Epics",
                    GridProfilePath = "/Widgets/MVRs/StrategicThemeMVR/Epics",
                    IsVisible = Helper.ToAttributeDefinition("StrategicTheme.Epics").IsVisible(viewer),
                    Count = counts.EpicsCount
                },
                Links = new RelationViewModel() {
                    Name = "Links",
                    Label = "Title'Links",
                    GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Story.Links").IsVisible(viewer),
                    Count = counts.LinksCount,
                    ShowAlways = true
                },
                Attachments = new RelationViewModel() {
                    Name = "Attachments",
                    Label = "Title'Attachments",
                    GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
                    IsVisible = Helper.ToAttributeDefinition("Story.Attachments").IsVisible(viewer),
                    Count = counts.AttachmentsCount,
                    ShowAlways = true
                }
            };
        }

        /// <summary>
        /// Counts include deleted items.
        /// </summary>
        private StrategicThemeRelationCounts RelationCounts(string oidToken) {
            return _database.FindByIdIncludingDeleted<StrategicThemeRelationCounts>(oidToken);
        }
    }
}
