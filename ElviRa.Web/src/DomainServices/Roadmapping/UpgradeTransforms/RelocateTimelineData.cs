/*
 * Upgrades stored roadmap JSON by putting the Roadmapping.Timeline value into
 * Roadmapping.roadmappingStateAtom.timelineData. An empty timelineData array is merged in first so
 * the target exists. The move happens only when Timeline exists and timelineData is still empty,
 * so data already in timelineData is not overwritten. Roadmapping.Timeline itself is not removed
 * by this code.
 */
using Newtonsoft.Json.Linq;

namespace ElviRa.Web.DomainServices.Roadmapping.UpgradeTransforms {
    public class RelocateTimelineData : ITransformRoadmapData {
        public JObject Execute(JObject roadmappingRoot)
        {
            return new ChainTransforms<JObject>(roadmappingRoot)
                .With(EnsureRequiredStructure)
                .With(MoveTimeLineData)
                .Value;
        }

        private static JObject EnsureRequiredStructure(JObject input)
        {
            // Merging an empty array into an existing timelineData adds nothing to it, and the
            // merge creates the path when it is missing.
            input.Merge(CreateExpectedStructure());
            return input;
        }

        private static JObject CreateExpectedStructure() {
            return new JObject {
                {
                    "Roadmapping", new JObject {
                        {
                            "roadmappingStateAtom", new JObject {
                                {
                                    "timelineData",
                                    new JArray()
                                }
                            }
                        }
                    }
                }
            };
        }

        private static JObject MoveTimeLineData(JObject input) {
            var timeline = GetTimeline(input);
            var timelineData = GetTimelineDataPath(input);
            // HasValues is false for an empty array, so an empty timelineData gets filled and a
            // non-empty one is left alone. Running the upgrade again therefore does not change it
            // a second time.
            if (timeline == null || timelineData.HasValues) {
                return input;
            }
            timelineData.Replace(timeline);
            return input;
        }

        private static JToken GetTimeline(JToken roadmappingData) {
            return roadmappingData.SelectToken("Roadmapping.Timeline");
        }

        private static JToken GetTimelineDataPath(JToken roadmappingData)
        {
            return roadmappingData.SelectToken("Roadmapping.roadmappingStateAtom.timelineData");
        }
    }
}
