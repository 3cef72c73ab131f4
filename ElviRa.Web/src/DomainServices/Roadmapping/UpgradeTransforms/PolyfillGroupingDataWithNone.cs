/*
 * Upgrades stored roadmap JSON so that groupingData holds a "(None)" group and every workitem has
 * at least one groupBy entry. The chain first merges in empty groupingData and workitems
 * containers. It then appends the None item to groupingData unless an entry already has the null
 * oid, and gives each workitem with no groupBy entries a single None group. Finally, it rewrites
 * groupingData and the non-empty groupBy lists so each property name starts with a lower-case
 * letter. All changes happen in place on the object passed in.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.DomainServices.Roadmapping.UpgradeTransforms {
    public class PolyfillGroupingDataWithNone : ITransformRoadmapData {
        public JObject Execute(JObject roadmappingData) {
            return new ChainTransforms<JObject>(roadmappingData)
                .With(EnsureRequiredStructure)
                .With(EnsureGroupingData)
                .With(EnsureNoneWorkitemGroupings)
                .With(EnsureLowerCasedProperties)
                .Value;
        }

        /// <summary>
        /// A workitem with a non-empty groupBy gets its group objects lower-cased. A missing or
        /// empty groupBy is replaced by a one-element array holding a None item.
        /// </summary>
        private static JObject EnsureNoneWorkitemGroupings(JObject input) {
            var workitems = (JObject)input.SelectToken("Roadmapping.roadmappingStateAtom.workitems");
            workitems.Values().ForEach(workitem => {
                var groups = (JArray)workitem.SelectToken("groupBy") ?? new JArray();
                if(groups.Any())
                {
                    workitem["groupBy"] = EnsureGroupingDataHasLowerCasedProperties(groups);
                    return;
                }
                groups.Add(CreateNoneItem());
                workitem["groupBy"] = groups;
            });
            return input;
        }

        /// <summary>
        /// Builds new objects instead of renaming in place, so {"OidToken":…, "Name":…} becomes
        /// {"oidToken":…, "name":…}. Names that already start lower-case pass through unchanged.
        /// Every element must be an object. An empty property name makes Substring(1) throw, and
        /// two names that differ only in first-letter case make Add throw.
        /// </summary>
        private static JArray EnsureGroupingDataHasLowerCasedProperties(JArray groups) {
            var lowerCaseGroups = new JArray();
            groups.Select(token => (JObject) token).ForEach(group => {
                var lowerCaseGroup = new JObject();
                group.Properties().ForEach(property => {
                    string restOfName = property.Name.Substring(1);
                    string lowerCaseName = char.ToLowerInvariant(property.Name[0]) + restOfName;
                    lowerCaseGroup.Add(lowerCaseName, property.Value);
                });
                lowerCaseGroups.Add(lowerCaseGroup);
            });
            return lowerCaseGroups;
        }

        private static JObject EnsureLowerCasedProperties(JObject input)
        {
            // Runs last, so the None item added by EnsureGroupingData is rewritten too. The array
            // is replaced rather than edited.
            var lowerCaseGroups = EnsureGroupingDataHasLowerCasedProperties(GetGroupingData(input));
            input["Roadmapping"]["roadmappingStateAtom"]["groupingData"].Replace(lowerCaseGroups);
            return input;
        }

        private static JObject EnsureRequiredStructure(JObject input) {
            // The merged-in array and object are empty, so existing groupingData and workitems
            // keep their content; they are created only when absent.
            input.Merge(CreateExpectedStructure());
            return input;
        }

        private static JObject EnsureGroupingData(JObject input) {
            var groupingData = GetGroupingData(input);
            if(AlreadyHasNoneItem(groupingData)) {
                return input;
            }
            groupingData.Add(CreateNoneItem());
            return input;
        }

        /// <summary>
        /// Oid.Null.Token marks the None group, and AlreadyHasNoneItem looks for that value.
        /// </summary>
        private static JObject CreateNoneItem() {
            return new JObject {
                {"oidToken", Oid.Null.Token},
                {"name", "(None)"},
                {"order", null}, 
                {"existsInScope", true}
            };
        }

        /// <summary>
        /// Checks both casings because this step runs before EnsureLowerCasedProperties, so stored
        /// entries may still use OidToken.
        /// </summary>
        private static bool AlreadyHasNoneItem(JArray groupingData) {
            return groupingData.Any(groupData =>
                ((string)groupData["OidToken"] == Oid.Null.Token || (string)groupData["oidToken"] == Oid.Null.Token));
        }

        private static JArray GetGroupingData(JToken roadmappingData) {
            return (JArray) roadmappingData.SelectToken("Roadmapping.roadmappingStateAtom.groupingData");
        }

        private static JObject CreateExpectedStructure() {
            return new JObject {
                {
                    "Roadmapping", new JObject {
                        {
                            "roadmappingStateAtom", new JObject {
                                {
                                    "groupingData",
                                    new JArray()
                                },
                                {
                                    "workitems", new JObject()
                                }
                            }
                        }
                    }
                }
            };
        }
    }
}
