/*
 * Produces a timeline view model for an asset type: the factory picks the timeline data for that
 * type, and the criteria's super-oid token selects both the data and the scope markers.
 */
using ElviRa.Web.Controllers;
using ElviRa.Web.DomainServices.Timeline;

namespace ElviRa.Web.ModelBuilders {

    public class TimelineViewModelBuilder : IBuildAViewModel<string, TimelineController.TimelineViewModel> {

        private readonly TimelineController.TimelineViewModelCriteria _criteria;
        private readonly ITimelineDataFactory _timelineDataFactory;

        public TimelineViewModelBuilder(TimelineController.TimelineViewModelCriteria criteria, ITimelineDataFactory timelineDataFactory) {
            _criteria = criteria;
            _timelineDataFactory = timelineDataFactory;
        }

        public TimelineController.TimelineViewModel Build(string assetType){

            var timelineData = _timelineDataFactory.GetTimelineData(assetType);

            var timeline = timelineData.GetData(_criteria.SuperOidToken);
            var  viewModel = new TimelineController.TimelineViewModel{
                scopes = timelineData.GetTimelineScopeMarkers(_criteria.SuperOidToken),
                projectsICareAbout = timelineData.Scopes,
                data = timeline
            };
            // For the "Scope" asset type the data is cast to IProjectTimelineData to add graph
            // data and grouping assets, with grouping turned off; other types leave those fields
            // at their defaults. The cast depends on the factory returning that interface for
            // "Scope".
            if (assetType == "Scope" ) {
                var projectTimelineData = (IProjectTimelineData)timelineData;
                viewModel.graphData = projectTimelineData.GraphData;
                viewModel.grouped = false;
                viewModel.groupByAssets = projectTimelineData.GroupByAssets;
            }
            return viewModel;
        }
    }
}
