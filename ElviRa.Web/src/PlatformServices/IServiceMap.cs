/*
 * Looks up the options for a platform service by its name.
 */
namespace ElviRa.Web.PlatformServices;

public interface IServiceMap
{
    ServiceOptions Lookup(string service);
}
