namespace ElviRa.Web.DomainServices.Timeline {
    using System.Collections.Generic;
    using ElviRa.Web.Models.Timeline;

    /// <summary>
    /// Defines an interface for providing Epic Timeline Data Points.
    /// </summary>
    public interface IEpicTimelineData : ITimelineData {
        /// <summary>
        /// Only the root epics; their children are not in this list.
        /// </summary>
        List<TimelineEpicModel> RootEpics { get; }    
    }
}
