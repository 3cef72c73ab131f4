/*
 * Exposes the platform API URL from application settings as a PlatformOptions implementation.
 */
using ElviRa.Utility;
using ElviRa.Web.Config;

namespace ElviRa.Web.PlatformServices
{
    public sealed class AppSettingsPlatformOptions : PlatformOptions
    {
        public Url PlatformApiUrl { get { return AppSettings.PlatformApiUrl; } }
    }
}
