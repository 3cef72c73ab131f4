/*
 * Carries the Delivery Insights settings: availability, enabled and validity flags, the Continuum
 * address and token, and a manage permission. The constructor starts every flag false and the
 * token empty.
 */
using System;
using ElviRa.Utility;

namespace ElviRa.Integrations.DeliveryInsights
{
	public class DeliveryInsightsConfigDTO
	{
		public DeliveryInsightsConfigDTO()
		{
			this.IsAvailable = false;
			this.IsEnabled = false;
			this.IsValid = false;
			this.ContinuumInstanceToken = String.Empty;
		}

		public bool IsAvailable { get; set; }

		public bool IsEnabled { get; set; }

		public bool IsValid { get; set; }

		public Url ContinuumInstanceUrl { get; set; }

		public string ContinuumInstanceToken { get; set; }

		public bool CanManageDeliveryInsights { get; set; }
	}
}
