namespace ElviRa.Web.DomainServices.Timeline {
    using System.Collections.Generic;
    using ElviRa.Web.Models.Timeline;

    /// <summary>
    /// Provides an interface for defining common domain services for timeline scenarios.
    /// </summary>
    public interface ITimelineData {

        /// <summary>
        /// A null root asks for the default root.
        /// </summary>
        IEnumerable<EpicTimelineScope> GetTimelineScopeMarkers(string root = null);
        IEnumerable<string> Scopes { get; }

        string FilterPanelGadgetPath { get; }

        /// <summary>
        /// Settable, so one instance can render with a different config.
        /// </summary>
        TimelineConfig Config { get; set; }

        IEnumerable<TimelineItem> GetData(string root = null);

        /// <summary>
        /// Tells the view whether to show first-time behaviour.
        /// </summary>
        bool IsFirstTimeView();

        string ConfigPanelGadgetPath { get; }

        bool AllItemsAreReadOnly { get; }
    }
}
