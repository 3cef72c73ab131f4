/*
 * Carries the relation panels of an epic's detail page, plus the GoalStyle used alongside them.
 * The panel names line up with the counts in EpicCounts, such as Stories with StoriesCount. Each
 * RelationViewModel carries its own label, count and licence-gated visibility.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.Details
{
    public class EpicRelationsViewModel
    {
        public GoalStyle GoalStyle { get; set; }
        public RelationViewModel Stories { get; set; }
        public RelationViewModel TemplateStories { get; set; }
        public RelationViewModel Defects { get; set; }
        public RelationViewModel TestSets { get; set; }
        public RelationViewModel Epics { get; set; }
        public RelationViewModel BlockingIssues { get; set; }
        public RelationViewModel UpstreamDependencies { get; set; }
        public RelationViewModel DownstreamDependencies { get; set; }
        /// <summary>
        /// Links and RequestsLinks are separate panels here, while EpicCounts folds both into one
        /// LinksCount.
        /// </summary>
        public RelationViewModel Links { get; set; }
        public RelationViewModel RequestsLinks { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
        public RelationViewModel EpicTests { get; set; }
        public RelationViewModel EpicRequests { get; set; }
        public RelationViewModel Goals { get; set; }
        public RelationViewModel SplitToEpics { get; set; }        
        public RelationViewModel TemplateEpics { get; set; }
        public RelationViewModel EpicSpurredRequests { get; set; }
    }
}
