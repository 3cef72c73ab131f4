/*
 * Registers AccessTokenService with StructureMap so that each instance is built from the
 * container's BackdoorGrantService as its grant source and its FeatureToggles.
 */
using StructureMap;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models;

namespace ElviRa.Web.DataServices
{
    public class SecurityRegistry : Registry
    {
        public SecurityRegistry()
        {
            For<AccessTokenService>().Use(
                ctx => new AccessTokenService(
                    ctx.GetInstance<BackdoorGrantService>(),
                    ctx.GetInstance<FeatureToggles>()));
        }
    }
}
