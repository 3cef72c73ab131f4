/*
 * Applies every injected roadmap data transform to a JSON object by chaining each Execute in
 * sequence order and returning the chain's final value. It implements the same interface, so it
 * can stand in wherever a single transform is expected.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices.Roadmapping.UpgradeTransforms;

namespace ElviRa.Web.DomainServices.Roadmapping {
    public class UpgradeTransformer : ITransformRoadmapData {
        private readonly IEnumerable<ITransformRoadmapData> _transforms;

        public UpgradeTransformer(IEnumerable<ITransformRoadmapData> transforms) {
            _transforms = transforms;
        }

        public JObject Execute(JObject roadmappingData) {
            var chained = new ChainTransforms<JObject>(roadmappingData);
            // Order of application follows the enumeration order of the injected transforms.
            _transforms.ForEach(t => chained.With(t.Execute));
            return chained.Value;
        }
    }
}
