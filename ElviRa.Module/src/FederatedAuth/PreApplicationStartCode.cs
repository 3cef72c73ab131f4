/*
 * Registers this HTTP module and SessionAuthenticationModule at application start, but only when
 * ModuleConfig.IsModuleEnabled is true.
 */
using System.IdentityModel.Services;
using System.Web;

namespace ElviRa.Module.FederatedAuth
{
    public class PreApplicationStartCode
    {
        public static void Start()
        {
            if (ModuleConfig.IsModuleEnabled)
            {
                HttpApplication.RegisterModule(typeof(HttpModule));
                HttpApplication.RegisterModule(typeof(SessionAuthenticationModule));
            }
        }
    }
}
