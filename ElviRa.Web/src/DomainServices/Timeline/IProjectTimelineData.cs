namespace ElviRa.Web.DomainServices.Timeline {
    using System.Collections.Generic;
    using ElviRa.Web.Gadgets;
    using ElviRa.Web.Util;

    /// <summary>
    /// Defines an interface for providing Project Timeline Data Points.
    /// </summary>
    public interface IProjectTimelineData : ITimelineData {
        /// <summary>
        /// Typed as object because it is handed straight to the graph view.
        /// </summary>
        object GraphData { get; }

        IEnumerable<GroupByItem> GroupByAssets { get; }
    }
}
