/*
 * Team process management: reading and migrating statuses, initialization, editing and deleting
 * statuses, cycles and WIP limit groups, status transitions, configuration validation, and
 * valid-value filters for attributes under the team process.
 */
using System.Collections.Generic;
using ElviRa.Web.Config;
using ElviRa.Web.Models;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web.DomainServices {
	public interface ITeamProcessService {
		IEnumerable<Asset> GetNonTeamStatuses(Oid team);
		IEnumerable<Asset> GetTeamStatuses(Oid team);
		AssetList GetMigrationStatuses(Oid team);
		string StatusRelationship { get; }
		/// <summary>
		/// Both this and MigrateWorkitemsByStatus return an int, not a result object.
		/// </summary>
		int InitializeTeam(Oid team);
		int MigrateWorkitemsByStatus( Oid team, Oid oldStatus, Oid newStatus );
		bool HasProcess(Oid team);
		/// <summary>
		/// Every parameter after the team token defaults to null or false. Threshold and wiplimit
		/// are passed as strings, not numbers.
		/// </summary>
		Oid UpdateStatus(string teamOidToken, string statusOidToken = null, string name = null, string category = null, string description = null, bool isBefore = false, string referenceStatusOidToken = null, string threshold = null, string wiplimit = null);
		void DeleteStatus(string teamOidToken, string statusOid);

		void UpdateCycle( string teamOidToken, bool start, bool moveLeft );
		void UpdateCycleThreshold(string teamOidToken, int threshold);
		void UpdateWipLimitGroup(string teamOidToken, string status, int targetGroupIndex); 
		/// <summary>
		/// name and limit default to null, so callers can pass either one alone.
		/// </summary>
		void UpdateWipLimitGroupData(string teamOidToken, int targetWipLimitGroupIndex, string name = null, int? limit = null);
		void DeleteWipLimitGroup(string teamOidToken, int targetWipLimitGroupIndex);
		void StoreStatusTransition(string teamOidToken, string statusOidToken, string transition);
		/// <summary>
		/// Validation comes in two forms: this one returns a StoryBoardConfig, and IsConfigValid
		/// returns only a bool.
		/// </summary>
		StoryBoardConfig ValidateWipLimitGroupings(StoryBoardConfig storyBoardConfig, IEnumerable<Asset> statuses);
		bool IsConfigValid(StoryBoardConfig storyBoardConfig, IEnumerable<Asset> statuses);
		IDictionary<string, string> GetStatusTransitions(Oid team);
		bool IsAttributeUnderTeamProcess(IAttributeDefinition attributeDefinition);
		/// <summary>
		/// The callback looks up a pending value for a definition and an asset.
		/// </summary>
		string GetValidValuesFilter2(Asset asset, IAttributeDefinition attributeDefinition, System.Func<IAttributeDefinition, Asset, object> pendingValueLookup);
	}
}
