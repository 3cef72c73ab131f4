/*
 * Exposes the rate-limit switch, which is off unless configured.
 */
using ElviRa.Utility;

namespace ElviRa.Module.ApiRateLimit {
	class ModuleConfig {
		public static bool IsModuleEnabled => ElviRa.Utility.Configuration.GetBool("IsApiRateLimitModuleEnabled", false);
	}
}
