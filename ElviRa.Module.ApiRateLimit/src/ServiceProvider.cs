/*
 * Holds process-wide singletons for the module, built once and shared by every request, controller
 * action and report.
 */
using System.Runtime.Caching;
using ElviRa.Module.ApiRateLimit.Configuration;
using ElviRa.Module.ApiRateLimit.Models;

namespace ElviRa.Module.ApiRateLimit {
	public sealed class ServiceProvider {
		static readonly IThrottlingHandler throttle_instance;
		static readonly ITrackingHandler tracking_instance;
		static readonly ThrottleConfig config;
		static readonly TrackingRequestHelper trackhelper_instance;
		static readonly RateLimitEventSource event_source;
		static readonly ReportService reportservice_instance;

		ServiceProvider() { }

		/// <summary>
		/// Order matters here. Config must load before the throttling handler and tracking helper
		/// that read it, and both handlers must exist before ReportService receives them. An
		/// exception here fails type initialization, and every later access throws as well.
		/// </summary>
		static ServiceProvider() {
			tracking_instance = new TrackingHandler();

			config = new ThrottleConfigurationProvider().GetConfig();
			// Bucket state lives in MemoryCache.Default, so it is held per app domain and lost
			// when that domain unloads.
			throttle_instance = new ThrottlingHandler(new ThrottlingCore(config.QuotaPolicy.PolicyKey), MemoryCache.Default, config.QuotaPolicy.Quotas);
			trackhelper_instance = new TrackingRequestHelper(config.TrustedForwarders, config.ReservedIps);
			event_source = new RateLimitEventSource();

			reportservice_instance = new ReportService(throttle_instance, tracking_instance);
		}

		public static IThrottlingHandler ThrottleHandler {
			get { return throttle_instance; }
		}

		public static ITrackingHandler TrackingHandler {
			get { return tracking_instance; }
		}

		public static ThrottleConfig Config {
			get { return config; }
		}

		public static TrackingRequestHelper TrackingHelper {
			get { return trackhelper_instance; }
		}

		public static RateLimitEventSource EventSource {
			get { return event_source; }
		}

		public static ReportService ReportService {
			get { return reportservice_instance; }
		}
	}
}
