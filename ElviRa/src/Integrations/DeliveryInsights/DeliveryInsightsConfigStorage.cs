/*
 * Keeps one global Delivery Insights record in the config repository and overlays a server setting
 * on every read. The stored record, or a new disabled one, gets IsAvailable recomputed and
 * IsEnabled forced false when the feature is unavailable.
 */
using System;

using ElviRa.DocumentStorage;

namespace ElviRa.Integrations.DeliveryInsights
{
	/// <inheritdoc/>
	public class DeliveryInsightsConfigStorage : IDeliveryInsightsConfigStorage
	{
		/// <summary>
		/// The same fixed key is used by both GetGlobalConfig and Save, so there is only one global
		/// record.
		/// </summary>
		private static readonly string Key = Guid.Empty.ToString();

		private static readonly string TYPE_REALM_GLOBAL = "DeliveryStream.ConfigGlobal";

		private readonly IConfigRepository _configRepository;
		private Utility.IProvideConfigurationData _configuration;

		/// <summary>
		/// Creates an instance of the DeliveryInsightsConfigStorage
		/// </summary>
		/// <param name="configRepository">The configuration file repository</param>
		/// <param name="configuration">The configuration file</param>
		public DeliveryInsightsConfigStorage(IConfigRepository configRepository, Utility.IProvideConfigurationData configuration)
		{
			_configRepository = configRepository;
			_configuration = configuration;
		}

		/// <inheritdoc/>
		public DeliveryInsightsConfigDTO GetGlobalConfig()
		{
			DeliveryInsightsConfigDTO result = _configRepository.RetrieveGlobal<DeliveryInsightsConfigDTO>(TYPE_REALM_GLOBAL, Key);

			if (result == null)
			{
				result = new DeliveryInsightsConfigDTO
				{
					IsAvailable = IsDeliveryStreamAvailable(),
					IsEnabled = false,
					IsValid = false
				};
			}

			// This also runs for stored records. For example, a stored IsEnabled of true with the
			// setting off reads as false, while the stored record keeps true until Save writes a
			// new one.
			result.IsAvailable = IsDeliveryStreamAvailable();
			result.IsEnabled = result.IsAvailable && result.IsEnabled;

			return result;
		}

		/// <inheritdoc/>
		public void Save(DeliveryInsightsConfigDTO config)
		{
			// The whole DTO is written, including the IsAvailable value computed on read.
			_configRepository.StoreGlobal(TYPE_REALM_GLOBAL, Key, config);
		}

		private bool IsDeliveryStreamAvailable()
		{
			// This defaults to true when IsDeliveryStreamEnabled is absent from configuration.
			return _configuration.GetBool("IsDeliveryStreamEnabled", true);
		}
	}
}
