/*
 * Reads and writes platform CommitStream settings through the config repository in two realms. The
 * instance-wide realm holds one record under the fixed key INSTANCE_REALM_GLOBAL. The team room
 * realm holds one record per stream id. Reads never return null, because a missing record becomes
 * a new disabled config.
 */
using System.Linq;
using Newtonsoft.Json;

namespace ElviRa.Integrations.CommitStreamNew
{
	public class PlatformCommitStreamConfigStorage : IPlatformCommitStreamConfigStorage
	{
		private static readonly string TYPE_REALM_GLOBAL = "Platform.CommitStream.Instance.Config";
		private static readonly string TYPE_REALM_TEAMROOM = "Platform.CommitStream.TeamRoom.Config";
		private static readonly string INSTANCE_REALM_GLOBAL = "_global";

		private DocumentStorage.IConfigRepository _configRepository;
		private Utility.IProvideConfigurationData _configuration;

		public PlatformCommitStreamConfigStorage(DocumentStorage.IConfigRepository configRepository, Utility.IProvideConfigurationData configuration)
		{
			_configRepository = configRepository;
			_configuration = configuration;
		}

		public PlatformCommitStreamInstanceConfig GetGlobalConfig()
		{
			// There can be only one instance-specific configuration for this server instance; therefore only return the first record found
			var result = _configRepository.RetrieveGlobal<PlatformCommitStreamInstanceConfig>(TYPE_REALM_GLOBAL)
				.Select(keyValue => keyValue.Value).FirstOrDefault() ?? new PlatformCommitStreamInstanceConfig();
			return result;
		}

		public void Save(PlatformCommitStreamInstanceConfig config)
		{
			// Every save uses the same key, so it replaces the single instance record that
			// GetGlobalConfig reads back.
			_configRepository.StoreGlobal(TYPE_REALM_GLOBAL, INSTANCE_REALM_GLOBAL, config);
		}

		public PlatformCommitStreamTeamRoomConfig GetTeamRoomConfig(string id)
		{
			// The fallback sets streamId to the requested id, and SaveTeamRoomConfig uses streamId
			// as the key. A get followed by a save therefore writes to the same record.
			var storedConfig = _configRepository.RetrieveGlobal<PlatformCommitStreamTeamRoomConfig>(TYPE_REALM_TEAMROOM, id)
				?? new PlatformCommitStreamTeamRoomConfig() { streamId = id };

			return storedConfig;
		}

		public void SaveTeamRoomConfig(PlatformCommitStreamTeamRoomConfig config)
		{
			// A config whose streamId was changed is stored under the new id, and the old record
			// is left in place.
			_configRepository.StoreGlobal(TYPE_REALM_TEAMROOM, config.streamId, config);
		}
	}
}
