/*
 * Upgrades stored roadmap JSON so that Roadmapping.roadmappingStateAtom.milestones is an object
 * keyed by oid token. Execute first makes sure the milestones path exists, then converts it. An
 * existing object is rebuilt, and any entry missing an oidToken gets one from its key. An array is
 * folded into an object keyed by each element's OidToken. The root is changed in place and
 * returned.
 */
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ElviRa.Web.DomainServices.Roadmapping.UpgradeTransforms {
    public class MilestonesArrayToDictionary : ITransformRoadmapData {
        public JObject Execute(JObject roadmappingRoot) {
            return new ChainTransforms<JObject>(roadmappingRoot)
                .With(EnsureRequiredStructure)
                .With(EnsureMilestonesIsDictionary)
                .Value;
        }

        private JObject EnsureMilestonesIsDictionary(JObject roadmappingRoot) {
            var milestonesToken = roadmappingRoot.SelectToken("Roadmapping.roadmappingStateAtom.milestones");
            // An object is already keyed, so the only change is filling in missing oidToken fields
            // from the property names.
            if(milestonesToken.GetType() == typeof(JObject)) {
                var json = new JObject();
                var milestonesById = (JObject)milestonesToken;
                milestonesById.Properties()
                    .ToList()
                    .ForEach(oidToken => {
                        var milestoneToken = milestonesToken.SelectToken(oidToken.Name);
                        var milestone = (JObject) milestoneToken;
                        if(milestone["oidToken"] == null) {
                            milestone.Add("oidToken", oidToken.Name);
                        }
                        json.Add(oidToken.Name, milestone);
                    });
                // Replace swaps the token inside the root, so returning roadmappingRoot carries
                // the rebuilt object.
                milestonesToken.Replace(json);
                return roadmappingRoot;
            }
            
            
            // Otherwise milestones is treated as an array of objects. Each element's OidToken
            // value becomes its key, and also its lower-case oidToken field if that is absent. Two
            // elements with the same OidToken make JObject.Add throw.
            milestonesToken.Replace(
                milestonesToken.Aggregate(new JObject(), (prev, milestone) => {
                    var milestoneJson = ((JObject) milestone);
                    if (milestoneJson["oidToken"] == null) {
                        milestoneJson.Add("oidToken", milestone.SelectToken("OidToken"));
                    }
                    prev.Add((string) milestone.SelectToken("OidToken"), milestoneJson);
                    return prev;
                }));
            return roadmappingRoot;
        }

        public JObject EnsureRequiredStructure(JObject roadmappingRoot) {
            // Leaves the root untouched whenever milestones already exists, whether it is an
            // object or an array. Otherwise it merges in an empty milestones object, so the next
            // step has a token to read.
            if(roadmappingRoot.SelectToken("Roadmapping.roadmappingStateAtom.milestones") != null)
                return roadmappingRoot;

            roadmappingRoot.Merge(
                CreateExpectedStructure());
            return roadmappingRoot;
        }

        private static JObject CreateExpectedStructure() {
            return new JObject {
                {
                    "Roadmapping", new JObject {
                        {
                            "roadmappingStateAtom", new JObject {
                                {
                                    "milestones", new JObject()
                                }
                            }
                        }
                    }
                }
            };
        }
    }
}
