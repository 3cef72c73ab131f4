/*
 * Registers the throttling HTTP module at startup, but only when the rate-limit setting is on.
 */
using System.Web;

namespace ElviRa.Module.ApiRateLimit {
	public class PreApplicationStartCode {
		public static void Start() { 
			if(ModuleConfig.IsModuleEnabled){
				HttpApplication.RegisterModule(typeof(ElviRa.Module.ApiRateLimit.HttpModule));
			}
		}
	}
}
