/*
 * Pairs a roadmapping string with a timeline view model for a published roadmap.
 */
using ElviRa.Web.Controllers;

namespace ElviRa.Web.Models.RoadMapping;

public class PublishedRoadmappingViewModel
{
    public string Roadmapping {
        get;
        set;
    }
    public TimelineController.TimelineViewModel Timeline {
        get;
        set;
    }
}
