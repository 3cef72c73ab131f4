/*
 * Finds the status that a story, defect or test set should move to under its team's process. Each
 * status method reads the asset's Team, loads that team's "TeamProcessTransitions" global
 * configuration keyed by the team token, and converts the token stored under a per-type key into
 * an Oid. A missing configuration or key yields Oid.Null. AssetTeamHasProcess separately reads
 * Team.HasProcess.
 */
using System.Collections.Generic;
using ElviRa.DocumentStorage;
using ElviRa.Meta;

namespace ElviRa.Domain.Operations {
	internal class TeamStatusTransitionHelper {
		/// <summary>
		/// Keys inside the team's transition dictionary, one for each asset type.
		/// </summary>
		const string StoryStatusConfigKey = "statusTransitionStory";
		const string DefectStatusConfigKey = "statusTransitionDefect";
		const string TestSetStatusConfigKey = "statusTransitionTestSet";

		private readonly IDataRetriever _dataRetriever;
		private readonly IGlobalConfigRepository _globalConfigRepository;
		private readonly IMetaModel _metaModel;

		public TeamStatusTransitionHelper(
			IGlobalConfigRepository globalConfigRepository,
			IMetaModel metaModel,
			IDataRetriever dataRetriever) {

			_dataRetriever = dataRetriever;
			_globalConfigRepository = globalConfigRepository;
			_metaModel = metaModel;
		}

		public Oid StoryStatus(Oid assetOid) {
			return TransitionStatus(assetOid, StoryStatusConfigKey);
		}

		public Oid DefectStatus(Oid assetOid) {
			return TransitionStatus(assetOid, DefectStatusConfigKey);
		}

		public Oid TestSetStatus(Oid assetOid) {
			return TransitionStatus(assetOid, TestSetStatusConfigKey);
		}

		private Oid GetAssetTeam(Oid assetOid) {
			// Null input or a null oid returns Oid.Null without running a query.
			if (assetOid == null || assetOid.IsNull) {
				return Oid.Null;
			}

			var query = new Query2(assetOid);
			query.Select("Team");

			var data = _dataRetriever.Retrieve(query).GetOnlyAsset();

			// An asset with no Team value yields Oid.Null, which TransitionStatus still uses for
			// the configuration lookup.
			return data.GetAttributeValueOrDefault<Oid>("Team", Oid.Null);
		}

		public bool AssetTeamHasProcess(Oid oid) {
			// A null oid means no process rather than an error.
			if (oid == null || oid.IsNull)
				return false;

			var query = new Query2(oid);
			query.Select("Team.HasProcess");

			var data = _dataRetriever.Retrieve(query).GetOnlyAsset();

			// A missing value defaults to false.
			return data.GetAttributeValueOrDefault("Team.HasProcess", false);
		}

		private Oid TransitionStatus(Oid assetOid, string configKey) {
			var teamOid = GetAssetTeam(assetOid);
			// A null configuration becomes an empty dictionary, so the key check below returns
			// Oid.Null instead of throwing.
			var configuration = _globalConfigRepository.RetrieveGlobal<IDictionary<string, string>>("TeamProcessTransitions", teamOid.Token) ?? new Dictionary<string, string>();
			if (!configuration.ContainsKey(configKey)) {
				return Oid.Null;
			}
			var assetStatusOidToken = configuration[configKey];

			// The stored string is a token, parsed against the meta model into an Oid.
			return Oid.FromToken(assetStatusOidToken, _metaModel);
		}
	}
}
