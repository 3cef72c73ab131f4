/*
 * Reads a workitem's team-level process settings. GetAssetTeam and WorkitemTeamHasProcess each
 * fetch one attribute of a single asset through the data retriever. TeamTransitions maps requested
 * transition keys to the status tokens stored in the team's global TeamProcessTransitions config.
 * Story and Task resolve this class from the locator and call these methods before choosing a
 * status.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.DocumentStorage;

namespace ElviRa.Agile.Queries
{
    public class TeamProcessQuery
    {
        private readonly IDataRetriever _dataRetriever;
        private readonly IGlobalConfigRepository _globalConfigRepository;

        public TeamProcessQuery(IDataRetriever dataRetriever, ElviRa.DocumentStorage.IGlobalConfigRepository globalConfigRepository)
        {
            _dataRetriever = dataRetriever;
            _globalConfigRepository = globalConfigRepository;
        }

        private Oid GetAssetTeam(Oid assetOid)
        {
            // A null or null-valued oid returns Oid.Null without a query, and an asset with no
            // team also yields Oid.Null.
            if (assetOid == null || assetOid.IsNull)
                return Oid.Null;
            
            var query = new Query2(assetOid);
            query.Select("Team");

            return _dataRetriever.Retrieve(query).GetOnlyAsset().GetAttributeValueOrDefault<Oid>("Team", Oid.Null);
        }

        public bool WorkitemTeamHasProcess(Oid workitemOid)
        {
            // Returns false without querying for a missing oid, and false when the attribute has
            // no value.
            if (workitemOid == null || workitemOid.IsNull)
                return false;
            
            var query = new Query2(workitemOid);
            query.Select("Team.HasProcess");

            return _dataRetriever.Retrieve(query).GetOnlyAsset().GetAttributeValueOrDefault("Team.HasProcess", false);
        }

        public IDictionary<string, string> TeamTransitions(Oid assetOid, IList<string> transitionKeys)
        {
            var team = GetAssetTeam(assetOid);
            // The config is keyed by the team token. A missing entry becomes an empty map, so
            // every key below then maps to null.
            var teamTransitions = _globalConfigRepository.RetrieveGlobal<IDictionary<string, string>>("TeamProcessTransitions", team.Token)
                                  ?? new Dictionary<string, string>();
            // Every requested key appears in the result, mapped to null when it is absent or set
            // to an empty string. Example: keys [a, b] with config {a: X, b: empty} give {a: X, b:
            // null}. A duplicated key makes ToDictionary throw.
            return transitionKeys.Select(x => new KeyValuePair<string, string>(x, teamTransitions.ContainsKey(x) ? (teamTransitions[x] != "" ? teamTransitions[x] : null) : null)).ToDictionary(x => x.Key, x => x.Value);
        }
    }
}
