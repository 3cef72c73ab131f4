/*
 * Converts the added members of a CapacityPlanTeamMemberOverride between the object and the
 * dictionary shape {"Added": {teamToken: [memberToken, ...]}}. Deserialize reads this shape and
 * AsJSONSerializable writes it, so the output of one can be fed back into the other.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Domain.CapacityPlanning;
using ElviRa.Meta;

namespace ElviRa.Web.Gadgets
{
    class CapacityOverrideHelper
    {
        /// <summary>
        /// A null dictionary or a missing "Added" key gives an empty override, not an error; only
        /// "Added" is read.
        /// </summary>
        public CapacityPlanTeamMemberOverride Deserialize(IDictionary serialized, IMetaModel metaModel)
        {
            var memberOverride = new CapacityPlanTeamMemberOverride();

            if (serialized != null)
            {
                var added = (IDictionary)serialized["Added"];
                if (added != null)
                {
                    DeserializeCollection(added, metaModel, memberOverride.AddedMembers);
                }
            }

            return memberOverride;
        }

        private static void DeserializeCollection(IDictionary added, INameResolver metaModel, IDictionary<Oid, OidCollection> toActOn)
        {
            // Tokens are resolved with Oid.FromToken against the meta model. Members are appended
            // to the team's collection, which is created the first time that team appears, and
            // each value must be an enumerable of strings or the cast throws.
            foreach (DictionaryEntry addItem in added)
            {
                var teamToken = (string)addItem.Key;
                var teamOid = Oid.FromToken(teamToken, metaModel);
                foreach (string memberToken in ((IEnumerable)addItem.Value))
                {
                    Oid memberOid = Oid.FromToken(memberToken, metaModel);
                    OidCollection current;
                    if (!toActOn.TryGetValue(teamOid, out current))
                    {
                        current = new OidCollection();
                        toActOn.Add(teamOid, current);
                    }
                    current.Add(memberOid);
                }
            }
        }

        public IDictionary AsJSONSerializable(CapacityPlanTeamMemberOverride memberOverride)
        {
            var result = new Hashtable();
            var added = new Hashtable();
            result["Added"] = added;
            var addedMembers = memberOverride.AddedMembers;
            // Every team key gets a list, including a team whose member collection is empty.
            foreach (Oid teamOid in addedMembers.Keys)
            {
                var members = new ArrayList();
                added[teamOid.Token] = members;
                foreach (Oid memberOid in addedMembers[teamOid])
                {
                    members.Add(memberOid.Token);
                }
            }
            return result;
        }
    }
}
