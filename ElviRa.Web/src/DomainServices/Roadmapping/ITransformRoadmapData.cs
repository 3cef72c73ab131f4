/*
 * Maps one Json.NET JObject of roadmap data to another.
 */
namespace ElviRa.Web.DomainServices.Roadmapping {
    using Newtonsoft.Json.Linq;

    public interface ITransformRoadmapData {
        JObject Execute(JObject roadmappingData);
    }
}
