/*
 * Maps a page id to the name of a related-video page and turns that name into a community site URL
 * through the injected IUrlResolver. Ids with no mapping fall back to the Default video.
 */
namespace ElviRa.Web.Util {
    using System.Collections.Generic;
    using System.Linq;
    using Models;

    public class GlobalVideoPathService : IVideoPathService {
        /// <summary>
        /// Keys are exact page ids with no prefix matching. MainMenu.Admin.Fields maps to
        /// RelatedVideos-Administration, but an admin sub-page id that is not listed falls through
        /// to Default.
        /// </summary>
        private static readonly Dictionary<string, string> RelatedVideoMapping = new Dictionary<string, string> {
            {"MainMenu.MyHome", "RelatedVideos-MyHome"},
            {"ProcessMenu.Planning.PortfolioPlanning", "RelatedVideos-PortfolioPlanning"},
            {"ProcessMenu.Planning.ProductPlanning", "RelatedVideos-ProductPlanning"},
            {"ProcessMenu.Planning.ReleasePlanning", "RelatedVideos-ReleasePlanning"},
            {"ProcessMenu.Planning.IterationPlanning", "RelatedVideos-IterationPlanning"},
            {"ProcessMenu.Planning.IterationTracking", "RelatedVideos-IterationTracking"},
            {"ProcessMenu.Planning.Adapting", "RelatedVideos-IterationReview"},
            {"MainMenu.Reports", "RelatedVideos-Reports"},
            {"MainMenu.Admin", "RelatedVideos-Administration"},
            {"MainMenu.Admin.Projects", "RelatedVideos-Administration"},
            {"MainMenu.Admin.Members", "RelatedVideos-Administration"},
            {"MainMenu.Admin.Ideas", "RelatedVideos-Administration"},
            {"MainMenu.Admin.ListTypes", "RelatedVideos-Administration"},
            {"MainMenu.Admin.ToggleAssets", "RelatedVideos-Administration"},
            {"MainMenu.Admin.Fields", "RelatedVideos-Administration"},
            {"MainMenu.TeamAdmin", "TeamEditionTour"},
        };

        private readonly IUrlResolver _urlResolver;

        public GlobalVideoPathService(IUrlResolver urlResolver) {
            _urlResolver = urlResolver;
        }

        public string RelatedVideoUrl(string pageId) {
            // The dictionary is scanned, not indexed. When nothing matches, FirstOrDefault returns
            // a default pair whose Value is null, so the coalesce picks Default. A null pageId
            // also ends up there rather than throwing.
            string video = (RelatedVideoMapping.FirstOrDefault(mapping => mapping.Key == pageId).Value) ?? "Default";
            return _urlResolver.ContextualCommunitySiteUrl(video);
        }
    }
}
