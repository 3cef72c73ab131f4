using System;
using System.Linq;

namespace ElviRa.Integrations.CommitStream
{
	/// <inheritdoc/>
	public class CommitStreamConfigStorage : ICommitStreamConfigStorage
	{
		private static readonly string TYPE_REALM_GLOBAL = "CommitStream.ConfigGlobal";
		private static readonly string TYPE_REALM_TEAMROOM = "CommitStream.ConfigTeamRoom";
		private static readonly string SERVICE_ADMIN_BOOTSTRAP_PATH = "/js/adminBootstrap2.js";
		private readonly string SERVICE_URL;

		private DocumentStorage.IConfigRepository _configRepository;
		private Utility.IProvideConfigurationData _configuration;

		/// <summary>
		/// Available only when the setting is true, defaulting to true when absent, and a service
		/// URL is configured.
		/// </summary>
		private bool IsCommitStreamAvailable()
		{
			return _configuration.GetBool("IsCommitStreamEnabled", true) && !String.IsNullOrWhiteSpace(this.SERVICE_URL);
		}

		/// <summary>
		/// Creates an instance of the CommitStreamConfigStorage
		/// </summary>
		/// <param name="configRepository">The configuration file repository</param>
		/// <param name="configuration">The configuration for this instance</param>
		public CommitStreamConfigStorage(DocumentStorage.IConfigRepository configRepository, Utility.IProvideConfigurationData configuration)
		{
			_configRepository = configRepository;
			_configuration = configuration;
			// Read once at construction; a null URL makes CommitStream unavailable for the life of
			// this object.
			this.SERVICE_URL = _configuration.GetString("CommitStream.ServiceUrl", null);
		}
		/// <inheritdoc/>
		public CommitStreamConfigDTO GetGlobalConfig()
		{
			// There can be only one Guid.Empty configuration; therefore only return the first record found
			var result = _configRepository.RetrieveGlobal<CommitStreamConfigDTO>(TYPE_REALM_GLOBAL)
				.Select(keyValue => keyValue.Value).FirstOrDefault();

			if (result == null)
			{
				// Nothing stored yet: a disabled default pointing at the configured service URL.
				result = new CommitStreamConfigDTO { serviceUrl = SERVICE_URL, enabled = false, configMode = CommitStreamConfigModeDTO.CreateInstance() };
			}

			// Always initialize configMode when it is not set, keeps things backwards-compatible
			if (result.configMode == null)
			{
				result.configMode = CommitStreamConfigModeDTO.CreateInstance();
			}

			result.available = IsCommitStreamAvailable();
			// Enabled is forced false whenever unavailable, whatever was stored.
			result.enabled = result.available && result.enabled;
			return result;
		}
		/// <inheritdoc/>
		public CommitStreamConfigDTO GetTeamRoomConfig(string teamRoomOidToken)
		{
			// Starts from the global config, so available and enabled follow the global rules;
			// only configMode is replaced.
			var result = GetGlobalConfig();
			var configMode = _configRepository.RetrieveGlobal<CommitStreamConfigModeDTO>(TYPE_REALM_TEAMROOM, teamRoomOidToken);

			// Splicing the CommitStreamConfigModeDTO together for all of the digests rather than
			// creating Widget level configurations. If we end up with widget level ComitStream support
			// then we can move all of this config to be widget specific and pull it here.
			if (configMode == null)
			{
				// A team room with nothing stored falls back to digest mode for that token, never
				// instance mode.
				configMode = CommitStreamConfigModeDTO.CreateDigest(teamRoomOidToken);
			}

			result.configMode = configMode;
			return result;
		}
		/// <inheritdoc/>
		public void Save(CommitStreamConfigDTO config)
		{
			// Marks the object passed in as configured before it is stored.
			config.configured = true;
			// Stored under the instanceId string, so a Guid.Empty instanceId is stored under the
			// all-zero key.
			_configRepository.StoreGlobal(TYPE_REALM_GLOBAL, config.instanceId.ToString(), config);
		}
		/// <inheritdoc/>
		public void SaveTeamRoomConfig(CommitStreamConfigModeDTO config)
		{
			_configRepository.StoreGlobal(TYPE_REALM_TEAMROOM, config.teamRoomOidToken, config);
		}
		/// <inheritdoc/>
		public string GetAdminBootstrapPath()
		{
			// If the service URL is null, this yields just the relative bootstrap path.
			return SERVICE_URL + SERVICE_ADMIN_BOOTSTRAP_PATH;
		}
		/// <inheritdoc/>
		public CommitStreamAssetDetailConfigDTO GetAssetDetailConfig()
		{
			var result = new CommitStreamAssetDetailConfigDTO();

			CommitStreamConfigDTO config = this.GetGlobalConfig();
			// Enabled already implies available, so a disabled or unavailable config leaves the
			// empty strings from the constructor.
			if (config.enabled)
			{
				result.Display = true;
				result.AppUrl = SERVICE_URL + "/app?newStyling=true";
				result.InstanceId = config.instanceId.ToString();
				result.ApiKey = config.apiKey.ToString();
			}
			else
			{
				result.Display = false;
			}

			return result;
		}
	}
}
