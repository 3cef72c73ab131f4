/*
 * Holds a planning-room panel's settings, plus a list of published timelines with a flag for
 * whether it has any.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models {
    public class PlanningRoomPanelConfiguration {
        public string Name { get; set; }
        public string PanelId { get; set; }
        public string RoomId { get; set; }
        public string Title { get; set; }
        public string Type { get; set; }
        public string Url { get; set; }
        public string UseRoomPerspective { get; set; }
        public Perspective Perspective { get; set; }
        public string EpicType { get; set; }
        public bool isSingleLevel { get; set; }
        public IList<EpicCategory> EpicTypes { get; set; }
    }

    public class PublishedTimelinesList {
        public IList<PublishedItem> PublishedTimelines { get; set; }
        /// <summary>
        /// Reads Count directly, so it throws if PublishedTimelines was never assigned.
        /// </summary>
        public bool HasPublishedTimelines => PublishedTimelines.Count > 0;
    }
}
