/*
 * Read-only option shapes for calling platform services. AuthorizationOptions holds the
 * credentials, tokens and identity URL. ServiceOptions adds an enabled flag and an app name, and
 * IServiceMap.Lookup returns it.
 */
using ElviRa.Utility;
using ElviRa.Web.Settings;
using ISettings = ElviRa.Web.Settings.ISettings;

namespace ElviRa.Web.PlatformServices;

public interface AuthorizationOptions
{
    string Name { get; }
    bool UseGardezoOidc { get; }
    string ServiceToken { get; }
    string BearerToken { get; }
    string ClientId { get; }
    string ClientSecret { get; }
    Url IdentityUrl { get; }
}

public interface PlatformOptions
{
    Url PlatformApiUrl { get; }
}

public interface ServiceOptions : AuthorizationOptions
{
    bool IsEnabled { get; }
    string AppName { get; }
}
