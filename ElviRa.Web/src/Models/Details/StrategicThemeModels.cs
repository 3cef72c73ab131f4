/*
 * Describes strategic theme assets for a details view: a DTO whose integer counts come from
 * attribute path expressions, a plain holder of relation lists with no asset type of its own, and
 * a numbered summary whose fields are bound to columns through attributes.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.Models.UI;
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Localization;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models.Details {
    [AssetType("StrategicTheme")]
    public class StrategicThemeRelationCounts : DTO {
        /// <summary>
        /// Each count skips 'Dead' assets, so it matches the visible relation lists and not the raw
        /// link totals.
        /// </summary>
        [AttributeDefinition("Links[AssetState!='Dead'].@Count")]
        public int LinksCount { get; set; }
        [AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }
        [AttributeDefinition("Epics[AssetState!='Dead'].@Count")]
        public int EpicsCount { get; set; }
    }
    /// <summary>
    /// Expressions has no matching count in StrategicThemeRelationCounts.
    /// </summary>
    public class StrategicThemeRelationsViewModel {
        public RelationViewModel Epics { get; set; }
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }

    }
    [AssetType("StrategicTheme")]
    public class StrategicThemeSummaryViewModel : NumberedSummaryViewModel {

        /// <summary>
        /// The Column argument binds this property to the Project column, since the property name
        /// differs.
        /// </summary>
        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set; }

        [Column]
        public ListViewModel Level { get; set; }
        /// <summary>
        /// Returns true regardless of state, so the activity stream tab is offered for every
        /// strategic theme.
        /// </summary>
        public override bool DisplayActivityStreamTab {
            get { return true; }
        }
    }
}
