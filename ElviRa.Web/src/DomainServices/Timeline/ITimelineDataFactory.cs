namespace ElviRa.Web.DomainServices.Timeline {
    /// <summary>
    /// Defines an interface for providing ITimelineData instances.
    /// </summary>
    public interface ITimelineDataFactory {
        /// <summary>
        /// Returns the timeline data source for an asset type.
        /// </summary>
        ITimelineData GetTimelineData(string assetType);
    }
}
