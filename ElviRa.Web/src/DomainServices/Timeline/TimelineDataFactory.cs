/*
 * Picks the injected timeline data source for an asset type name: "Epic" and "Scope" map to their
 * services, and any other value, null included, yields null.
 */
using ElviRa.Web.Models.Timeline;

namespace ElviRa.Web.DomainServices.Timeline
{
    public class TimelineDataFactory : ITimelineDataFactory
    {
        private readonly IEpicTimelineData _epicTimelineData;
        private readonly IProjectTimelineData _projectTimelineData;

        public TimelineDataFactory(IEpicTimelineData epicTimelineData, IProjectTimelineData projectTimelineData)
        {
            _epicTimelineData = epicTimelineData;
            _projectTimelineData = projectTimelineData;
        }

        /// <summary>
        /// Matching is exact and case-sensitive.
        /// </summary>
        public ITimelineData GetTimelineData(string assetType)
        {
            switch (assetType)
            {
                case "Epic":
                    return _epicTimelineData;
                case "Scope":
                    return _projectTimelineData;
                default:
                    return null;
            }
        }
    }
}
