/*
 * Containers for roadmap data sent to the client. Epics and scopes are held in string-keyed
 * dictionaries, and the timeline graph holds velocity-point series for swag and estimate.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ElviRa.Web.DomainServices.Roadmapping {

    public class RoadmappingViewModel {
        public IDictionary<string, RoadmappingEpicModel> Epics {  set; get; }
        public IDictionary<string, RoadmappingScopeModel> Scopes {  set; get; }
    }

    public class TimelineGraphViewModel {
        [JsonProperty("swag")]
        public IList<VelocityPoint> Swag { get; set; }

        [JsonProperty("estimate")]
        public IList<VelocityPoint> Estimate { get; set; }
    }
}
